/// <summary>
/// Store contract: fetch products, buy one by name, and restore or refresh purchases.
/// </summary>
public interface IPurchase
{
    void getProducts();
    void purchase(string name);
    void restore();
    void refresh();
}
