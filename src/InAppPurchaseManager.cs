/*
 * Builds the store's consumable product list from a local XML resource and then connects the
 * purchase client. Each "product" element becomes a product record. A product whose id is already
 * in the manager's list only has its price tier, name and description overwritten. New products
 * are collected and appended before Connect runs, so the list is complete when the client
 * connects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

[RequireComponent(typeof(PurchaseRewardsManager))]
public class InAppPurchaseManager : Singleton<InAppPurchaseManager>
{
  void Start ()
  {
    List<UM_InAppProduct> inAppProducts = InitInAppSKUs();
    UM_InAppPurchaseManager.InAppProducts.AddRange(inAppProducts);
    UM_InAppPurchaseManager.Client.Connect();
  }
  
	List<UM_InAppProduct> InitInAppSKUs ()
  {
    List<UM_InAppProduct> fresh = new List<UM_InAppProduct>();
    XDocument xmlDoc = XMLReader.ReadXML(XMLLocation.LocalXML, "DataFiles/purchaserewards");
    
    foreach(XElement elem in xmlDoc.Descendants("product"))
    {
      UM_InAppProduct product = ConvertToInAppProduct(elem);
      // Matching is by id alone, so an XML entry with the same sku as an already configured
      // product updates that product instead of adding a second one.
      UM_InAppProduct conf = UM_InAppPurchaseManager.InAppProducts.Find((UM_InAppProduct x) => x.id == product.id);
      
      if(conf != null)
      {
        conf.PriceTier = product.PriceTier;
        conf.DisplayName = product.DisplayName;
        conf.Description = product.Description;
      }
      else if(product != null && !UM_InAppPurchaseManager.InAppProducts.Contains(product))
      {
        fresh.Add(product);
      }
    }
    return fresh;
  }
  
  UM_InAppProduct ConvertToInAppProduct(XElement element)
  {
    UM_InAppProduct item = new UM_InAppProduct();
    
    // The one sku attribute serves as the id for every store; an element without it leaves all ids
    // unset.
    if(element.Attribute("sku") != null)
    {
      string sku  = element.Attribute("sku").Value;
      item.id        = sku;
      item.AmazonId  = sku;
      item.AndroidId = sku;
      item.IOSId     = sku;
    }
    if(element.Element("title") != null)
    {
      item.DisplayName = element.Element("title").Value;
    }
    if(element.Element("price") != null)
    {
    }
    if(element.Element("reward") != null)
    {
      item.Description = element.Element("reward").Value;
    }
    
    // Every product read from this file is registered as consumable, whatever the XML contains.
    item.Type = UM_InAppType.CONSUMABLE;
    
    return item;
  }
  
  private float tryParseFloat(string val, float defaultResult = 1f)
  {
    float temp = defaultResult;
    float.TryParse(val, out temp);
    return temp;
  }
}
