/*
 * Keeps a lazily created single instance that holds the store's product list and one pending
 * purchase callback. BuyProductID looks up a product, stores the callback and hands the product to
 * InlandSdkTools. The success reports, OnPurchaseSuccess and CheckPayCallBack, credit the product
 * through AddGoodsByProductID, which calls and clears the callback, adds the price to the saved
 * payment total and reports the payment back to the SDK. A failure report only drops the callback.
 * Redemption codes are passed straight to the SDK.
 */
using System;
using Assets.Config;
using UnityEngine;
using UnityEngine.UI;

public class PurchaserManager
{
    private static PurchaserManager m_instance;

    /// <summary>
    /// Null until GetAllProduct runs; IsInitialized treats any non-null array, even an empty one,
    /// as initialized.
    /// </summary>
    private Product[] StoreProduct;
    //购买商品回调
    private System.Action<Product> BuyCallBack;
    public static PurchaserManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PurchaserManager();
            }
            return m_instance;
        }
    }

    public Product[] GetAllProduct()
    {
        if (StoreProduct == null)
        {
            Debug.Log("需要修改的地方");
            // An empty array marks the store as initialized, so BuyProductID can run afterwards
            // but finds no product.
            StoreProduct = new Product[0];
        }
        return StoreProduct;
    }

    public Product GetProductsByID(string storeid)
    {
        // Linear search by productId that returns the first match or null; StoreProduct must
        // already be set, as GetAllProduct does.
        for (int i = 0; i < StoreProduct.Length; i++)
        {
            if (StoreProduct[i].productId == storeid)
            {
                return StoreProduct[i];
            }
        }
        return null;
    }

    public void Initialize()
    {
        if (IsInitialized())
        {
            return;
        }
    }

    /// <summary>
    /// 初始化商品类容
    /// </summary>
    /// <param name="productId"></param>
    /// <param name="productType"></param>
    /// <param name="productName"></param>
    /// <param name="productDesc"></param>
    /// <returns></returns>
    Product IniProduct(string productId, string productType, string productName, string productDesc, float price,int num)
    {
        return new Product()
        {
            price = price,
            productDesc = productDesc,
            productId = productId,
            productName = productName,
            productType = productType,
            num = num
        };
    }

    /// <summary>
    /// 是否已初始化
    /// </summary>
    /// <returns></returns>
    bool IsInitialized()
    {
        return !(StoreProduct == null);
    }

    /// <summary>
    /// 购买指定的商品
    /// </summary>
    /// <param name="storeid"></param>
    /// <param name="callBack">购买成功回调</param>
    public bool BuyProductID(string storeid, System.Action<Product> callBack = null)
    {
        // 判断是否初始化
        if (IsInitialized())
        {
            Product product = GetProductsByID(storeid);

            if (product != null)
            {
                // Only one callback is held, so a second purchase started before the first reports
                // replaces the first callback.
                this.BuyCallBack = callBack;
                // 请求购买
                InlandSdkTools.instance.BuyProduct(product);
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.productName));
                return true;
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                return false;
            }
        }
        else
        {

            // ...报告购买失败
            Debug.Log("BuyProductID FAIL. Not initialized.");
            return false;
        }
    }

    public void OnPurchaseSuccess(string productId)
    {
        Debug.Log("购买成功回调" + productId);
        AddGoodsByProductID(productId);
    }

    public void OnPurchaseFailed(string msg)
    {
        Debug.Log("购买失败回调" + msg);
        if (BuyCallBack != null)
        {
            BuyCallBack = null;
        }
    }

    /// <summary>
    /// 回调成功验证是否到账
    /// </summary>
    /// <param name="productId"></param>
    public void CheckPayCallBack(string productId)
    {
        AddGoodsByProductID(productId);
    }

    private void AddGoodsByProductID(string productId)
    {
        if (productId == string.Empty)
        {
            Debug.LogError("这里提示错误的商品信息");
            return;
        }
        // Only the first product with a matching id is credited. The callback fires before the
        // payment is recorded, and the final line clears the callback even when no product
        // matched.
        for (int i = 0; i < StoreProduct.Length; i++)
        {
            if (productId == StoreProduct[i].productId)
            {

                if (BuyCallBack != null)
                {
                    BuyCallBack(GetProductsByID(productId));
                    BuyCallBack = null;
                }

                AddMonetary(StoreProduct[i].price);
                // Reports the price, product id, a count of 1 and the product's num to the SDK.
                InlandSdkTools.instance.Pay(StoreProduct[i].price, StoreProduct[i].productId, 1, StoreProduct[i].num);
                break;
            }
        }
        BuyCallBack = null;
    }

    public void UseRedemptionCode(string code)
    {
        InlandSdkTools.instance.UseCDKEY(code);
    }

    public void UseRedemptionSuccess(string productId)
    {
    }

    public void UseRedemptionFailed(string msg)
    {
        Debug.Log("CDKEY兑换失败:" + msg);
    }

    // 判断是否已经激活永久免广
    public static float NOAD_MONETARY
    {
        get
        {
            return InlandSdkTools.instance.GetNoAdAmount();
        }
    }

    public float GetAllMonetary()
    {
        return InlandSdkTools.instance.GetPayAmount();
    }

    public static event Action eventUpdateAllMonetary;

    void AddMonetary(float value)
    {
        // The running total is read from the SDK pay amount and written to PlayerPrefs under
        // key_allMonetary; with 6 already paid and a price of 12, 18 is saved before subscribers
        // to eventUpdateAllMonetary are notified.
        float monetary = GetAllMonetary();
        PlayerPrefs.SetFloat(key_allMonetary, monetary + value);

        if (eventUpdateAllMonetary != null)
            eventUpdateAllMonetary();
    }


    private string key_allMonetary = "key_allMonetary";
}
