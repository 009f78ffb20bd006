/*
 * Static slot for the player's Transform, readable anywhere without passing a reference.
 */
using UnityEngine;

public class GameData {

    public static Transform playerTrans;
}
