/*
 * Describes an in-app purchase item. product_id is lowercased on every platform except iOS, and
 * current_value prefers a sale price.
 */
using UnityEngine;

public class iap_data_class {
  public string product_id;
  public string icon_name;
  public int value;
  public string price;
  public string enticement = string.Empty;
  public int sale_value = 0;
  
  public int current_value {
    get {
      // A sale_value of 0 or less means no sale, so the normal value is used.
      if ( sale_value > 0 ) return sale_value;
      return value;
    }
  }
  
  public iap_data_class( string pid, string icon, int v ) {
    if ( globals.platform == platform_enum.ios ) {
      product_id = pid;
    } else {
      product_id = pid.ToLower();      
    }
    icon_name = icon;
    value = v;
    price = string.Empty;
  }
}
