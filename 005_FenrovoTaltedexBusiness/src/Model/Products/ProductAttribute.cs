namespace Fenrovo.Taltedex.Business.Model.Products
{
    /// <summary>
    /// IDs of the product custom attributes the application reads by number: the lower and upper
    /// bound of the recommended shelf price.
    /// </summary>
    public enum ProductAttribute
    {
        RangoPreciosMinimo = 1,
        RangoPreciosMaximo = 2
    }
}
