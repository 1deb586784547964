using UnityEngine;

#if UNITY_ANDROID
public class GoogleAdIgnore : MonoBehaviour
{ }
#endif
