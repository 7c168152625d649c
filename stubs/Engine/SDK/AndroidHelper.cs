// Stand-in for the device SDK's AndroidHelper: hands out the Java bridge object of the billing manager
// (a bridge object with no Java behind it: its statics read as default values).
using System;
using UnityEngine;

public static class AndroidHelper
{
	public static AndroidJavaObject getIapManagerAndroidObject()
	{
		return new AndroidJavaObject("com.sdk.iap.IapManager");
	}
}
