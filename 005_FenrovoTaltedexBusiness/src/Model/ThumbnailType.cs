/*
 * Owner of a thumbnail, product or customer, numbered from 1.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum ThumbnailType {
        Product = 1,
        Customer = 2
    }
}
