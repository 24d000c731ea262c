/// <summary>
/// Plain data holder for one store product: identifiers, text, price, count.
/// </summary>
public class Product {
	public string productId;
	public string productType;
	public string productName;
	public string productDesc;
	public float price;
	public int num;
}
