/*
 * Holds a store item's prices, level and value. total_value is base_value plus level times
 * multiplier. Upgradable items charge price[level] and return -1 once every level is bought, while
 * consumables always charge price[0].
 */
using UnityEngine;

public class store_item_class {
  public int max_level {
    get {  return price.Length; }
  }
  
  public float total_value {
    get {  return base_value + level * multiplier; }
  }
  
  public int current_price {
    get {
      if ( consumable ) {
        return price[ 0 ];
      } else {
        if ( price.Length <= level ) return -1;
        return price[ level ];
      }
    }
  }
  
  public int[] price;
  public bool consumable = false;
  public int level = 0;
  private float multiplier;
  private int base_value;
  
  public store_item_class( bool c, int b, float m, int[] p ) {
    consumable = c;
    base_value = b;
    price = p;
    if ( consumable ) {
      // Consumables keep b as their level with a base of 0, so b=3 and m=1 give total_value 3.
      level = b;
      base_value = 0;
    } else {
      base_value = b;
      level = 0;
    }
    multiplier = m;
  }
}
