/*
 * Loads text tables as arrays of lines: in dev mode from files under the BalancingDevMode folder
 * on disk, otherwise from Resources as a TextAsset. LoadTextToArray splits on every line-break
 * style and can turn '#' into newlines. LoadColumnToArray splits on '\n' and trims one trailing
 * character per line. When a Resources asset is missing, both log it and return null.
 */
using UnityEngine;
using System.IO;

public class H_LoadText_CSV : MonoBehaviour
{
	static string alltext = null;
	static TextAsset asset = null;
	
	public GameObject prefLoot;
	public Transform TovarList;
	
			
	public static string[] LoadTextToArray(string FilenameCSV, bool replaceANDAND = false)
	{
		string[] allparam = null;
		asset = null;
		alltext = null;
		// Split tries these separators in order at each position, so a CRLF pair counts as one
		// break. With None, blank lines stay as empty strings: "a\r\n\r\nb" gives a, an empty
		// string, and b.
		string[] separator =  new string[] { "\r\n", "\n\r", "\n", "\r" };			
		
		if(H_Core.DEV_MODE)
		{
			alltext = File.ReadAllText("BalancingDevMode\\" + FilenameCSV + ".csv");
			
			if(alltext == null)
			{
				Debug.Log("no such file: "+FilenameCSV+".csv");
			}else{
				allparam = alltext.Split(separator, System.StringSplitOptions.None);
			}			
		}else{
			asset = Resources.Load(FilenameCSV) as TextAsset;
			
			if(asset == null)
			{
				Debug.Log("no such file: "+FilenameCSV+".csv");
			}else{
				allparam = asset.text.Split(separator, System.StringSplitOptions.None);
			}			
		}
		
		
		
		if(replaceANDAND && allparam != null)
		{
			for(int i = 0; i < allparam.Length; i++)
			{
				allparam[i] = allparam[i].Replace('#','\n');
			}
		}
		
		return allparam;	
	}
	
	public static string[] LoadColumnToArray(string FilenameCSV)
	{
		string[] allparam = null;
		asset = null;
		alltext = null;			
		
		if(H_Core.DEV_MODE)
		{
			// ReadAllLines already drops line endings, so the trimming loop below runs only for
			// Resources text.
			allparam = File.ReadAllLines("BalancingDevMode\\" + FilenameCSV + ".txt");
		}else{
			asset = Resources.Load(FilenameCSV) as TextAsset;
			
			if(asset == null)
			{
				Debug.Log("no such file: "+FilenameCSV+".csv");
			}else{
				allparam = asset.text.Split(new char[] { '\n'});
			}			
			
			for(int i = 0; allparam != null && i < allparam.Length; i++)
			{
				// Removes the last character of each non-empty line. That is the '\r' in CRLF
				// text, but it would be a real character on a line without one.
				if(allparam[i].Length > 0) allparam[i] = allparam[i].Remove(allparam[i].Length-1, 1);
			}
		}
		
		return allparam;	
	}
}
