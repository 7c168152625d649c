// Stand-in for the device SDK's module manager, which reports the screen being entered: it prints the screen name.
using System;
using UnityEngine;

public class ModuleManager
{
	static ModuleManager instance;

	static ModuleManager()
	{
		Engine.OnReset += () => instance = null;
	}

	public static ModuleManager Instance
	{
		get
		{
			if (instance == null)
				instance = new ModuleManager();
			return instance;
		}
	}

	public void EnterModule(string screenName, bool isShowCBCP)
	{
		Debug.Log("Screen: " + screenName);
	}
}
