/*
 * Serializable pair of integer bounds, stored as given without checking their order.
 */
using UnityEngine;

[ System.Serializable ]
public class int_range {
  public int min;
  public int max;
  
  public int_range( int a, int b ) {
    min = a;
    max = b;
  }
}
