/*
 * Sets Unity's quality level at Start from the static Quality string; any other value, including
 * null, leaves the current level unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class QualityManager : MonoBehaviour
{
	public static string Quality;

	public virtual void Start()
	{
		if( Quality == "High" )
		{
			QualitySettings.currentLevel=QualityLevel.Good;
		}
		if( Quality == "Medium" )
		{
			QualitySettings.currentLevel=QualityLevel.Fast;
		}
		if( Quality == "Low" )
		{
			QualitySettings.currentLevel=QualityLevel.Fastest;
		}
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
