/*
 * Holds one object's health, which starts at 100.
 */
using UnityEngine;

public class Status : MonoBehaviour {
	public int Health = 100;
}
