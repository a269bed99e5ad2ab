/*
 * A proxy for the product-info results view that targets ProductsInfoResultsActivity and adds
 * nothing to DocumentsViewProxy.
 */
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Documents;

namespace Fenrovo.Taltedex.Questionnaires
{
    class ProductsInfoResultsViewProxy : DocumentsViewProxy, IProductsInfoResultView
    {
        public ProductsInfoResultsViewProxy() : base(typeof(ProductsInfoResultsActivity))
	    {
	    }
    }
}
