/*
 * Reads a list of names and a list of blocked words from two text assets, drops names that match
 * blocked content, and appends the remaining names to a text file. FilterTextAsset drives the
 * flow: LoadNames splits both assets into distinct non-empty lines, and GetGoodName checks each
 * name against two built-in patterns and the loaded word list. The kept names are joined with
 * newlines and appended at path. GetGoodName reads BadWords, so LoadNames must run before it.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Linq;
using System.IO;

public class FilterNicknames : MonoBehaviour
{
    private static FilterNicknames _instance;

    public TextAsset targetTextAsset;
    public TextAsset filterTextAsset;

    public string path = "Assets/Resources/result.txt";

    private List<string> Names;
    private List<string> BadWords;

    public static FilterNicknames Instance
    {
        get
        {
            if (_instance == null)
            { 
                _instance = FindObjectOfType<FilterNicknames>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void LoadNames()
    {
        string rawNames = targetTextAsset.text;
        rawNames = rawNames.Replace("\r", string.Empty);
        // Carriage returns are removed before splitting on line feeds, so both line-ending styles
        // give the same entries. Blank lines and duplicates are dropped.
        Names = rawNames.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();

        string rawWords = filterTextAsset.text;
        rawWords = rawWords.Replace("\r", string.Empty);
        BadWords = rawWords.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
    }

    string GetGoodName(string name)
    {
        // Quotes, commas and several domain suffixes are stripped from the name that is returned.
        name = name.Replace("\"", string.Empty).Replace(",", string.Empty);
        name = name.Replace(".io", string.Empty);
        name = name.Replace(".com", string.Empty);
        name = name.Replace(".org", string.Empty);
        name = name.Replace(".net", string.Empty);
        name = name.Replace(".info", string.Empty);
        name = name.Replace(".ua", string.Empty);
        name = name.Replace(".ru", string.Empty);

        // Matching runs on a lowercased copy with spaces and dots removed, and with look-alike
        // digits and $ replaced by letters; for example, "J0hn 5mith" becomes "johnsmith".
        string normalizedName = name.ToLower().Replace(" ", string.Empty).Replace("0", "o").Replace("1", "i").Replace("3", "з").Replace(".", string.Empty).Replace("5", "s").Replace("$", "s");

        System.Text.RegularExpressions.Regex eng = new System.Text.RegularExpressions.Regex(@"fuck|sperm|hui|cock|dick|niger|nigger|pidar|pidor|blya|voodoo|cunt|cum|bitch|rapist|paper.io|paperio|vagina|rape|suka|penis|prostitute|pussy|masturba|hitler|nazi|minet|vagin|butt.hole|p0huj|pohuj|p0hui|pizda|sex|\.io|asshole|faggot|gay|porn|wank|masturbate|tits");
        System.Text.RegularExpressions.Regex rus = new System.Text.RegularExpressions.Regex(@"хуй|бля|пизд|иба|еба|ёба|сука|суки|суку|ебу|охуе|вафл|пидор|пидар|гандон|блять|мудак|шалава|писька|жоп|фак|соси|соска|писос|член|пенис|проститу|сосет|сосёт|пися|мастурб|конч|дроч|гитлер|нацис|нациз|траха|трахн|минет|влагал|вагин|раком|хуесос|секс|уёбок|уебок|спид|гей");
        System.Text.RegularExpressions.Match engResult = eng.Match(normalizedName);
        System.Text.RegularExpressions.Match rusResult = rus.Match(normalizedName);

        bool containsBadWord = false;
        // Substring test against each loaded word, stopping at the first hit; the loaded words are
        // compared exactly as written.
        for (int i = 0; i < BadWords.Count; i++)
        {
            if (normalizedName.Contains(BadWords.ElementAt(i)))
            {
                containsBadWord = true;
                break;
            }
        }

        // An empty result marks a rejected name.
        if (engResult.Success || rusResult.Success || containsBadWord)
        {
            return string.Empty;
        }
        else
        {
            return name;
        }
    }

    public void FilterTextAsset()
    {
        Debug.Log("Start Load text files");
        LoadNames();
        Debug.Log("Start Filter");

        string text = string.Empty;
        string goodName = string.Empty;

        int resultCountLines = 0;
        for (int x = 0; x < Names.Count; x++)
        {
            goodName = GetGoodName(Names[x]);
            // A name is kept only if it passed the check and the cleanup left it unchanged, so
            // names containing quotes, commas or a stripped suffix are dropped too.
            if (Names[x] == goodName && !string.IsNullOrEmpty(goodName))
            {
                text = text + Names[x] + "\n";
                resultCountLines++;
            }
        }
        Debug.Log("Start Write files");

        // Opened in append mode, so each run adds to any existing file instead of replacing it.
        StreamWriter writer = new StreamWriter(path, true);
        writer.Write(text);
        writer.Close();

        Debug.Log("End write file with path: " + path + "| Was Count Lines = " + Names.Count + "| Result Count Lines = " + resultCountLines);
    }
}
