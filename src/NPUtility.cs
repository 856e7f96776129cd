using System.Runtime.InteropServices;
using UnityEngine;

#region Native interface class
// Native interface to C for our functions
public class NPUtility {
 [DllImport ("__Internal")]
 private static extern bool npIsIPad();
 
 /// <summary>
 /// Always reports false, whatever the device.
 /// </summary>
 public static bool IsTablet() { 
 	return false;
 }
}
#endregion
