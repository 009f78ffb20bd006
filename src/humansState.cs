/*
 * Four states, CG, Game, Over and RideShark, valued 0 to 3.
 */
using UnityEngine;

public enum humansState  
{ 
  CG,
  Game,
  Over,
  RideShark
} 
