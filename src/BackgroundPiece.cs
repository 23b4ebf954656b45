/*
 * Plain data component: a public length and an on-scene count starting at zero.
 */
using UnityEngine;

public class BackgroundPiece : MonoBehaviour 
{  
  public float length;
  
  public int onSceneCount = 0; 
}
