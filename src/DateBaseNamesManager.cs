/*
 * Loads a list of names from a text asset once and hands out random ones, cut to a maximum length.
 * Awake parses the asset, then unloads it and clears the field, so the inspector asset is not
 * parsed a second time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class DateBaseNamesManager : MonoBehaviour
{

	static DateBaseNamesManager _instance;
	public TextAsset ft;

	List<string> fLines;
	

	/// <summary>
	/// Returns the instance set in Awake, or searches the scene if none has been set yet.
	/// </summary>
	public static DateBaseNamesManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(DateBaseNamesManager)) as DateBaseNamesManager;
			}

			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
		ParseTextAsset(ft);
		Resources.UnloadAsset(ft);
		ft = null;
	}
	
	public void ParseTextAsset(TextAsset ft)
	{
		string data = ft.text;
		// Strips CR so that CRLF text splits on \n alone. Empty lines are dropped and duplicates
		// are removed.
		data = data.Replace("\r", string.Empty);
		fLines = data.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
	}

	string GetRandomNameWithLenght(int lenght)
	{
		if (fLines != null)
		{
			int randomIndex = UnityEngine.Random.Range(0, fLines.Count);
			string randomName = fLines[randomIndex];

			if (!string.IsNullOrEmpty(randomName))
			{
				// For example, a 12-character name with a limit of 10 keeps its first 10
				// characters.
				if (randomName.Length > lenght)
				{
					randomName = randomName.Substring(0, lenght);
				}
				return randomName;
			}
			else
				return "sticks " + UnityEngine.Random.Range(0, 999);
		}
		else
			return "sticks " + UnityEngine.Random.Range(0, 999);
	}

	public string GetRandomNameForTop5()
	{
		return GetRandomNameWithLenght(10);
	}
}
