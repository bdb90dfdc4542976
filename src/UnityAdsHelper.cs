/*
 * An empty MonoBehaviour that declares no fields or methods.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHelper : MonoBehaviour {


}
