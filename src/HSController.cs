/*
 * Keeps the high-score board and the news feed in step with the game's server through GET requests
 * built on serverUrl. PostScores adds a record and stores the id the server answers in
 * GameController; UpdateScore rewrites the record with that id. Each then waits on GetBest to fill
 * the five rows and the player's own result. Load restores PlayerIsCreated from GameController and
 * fetches the feeds for FeedsManager. A failed request is only logged and leaves the texts as they
 * were.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using PELSARA;

/// <summary>
/// The high-score board and the news feed, kept on the game's server at serverUrl.
/// </summary>
public class HSController : MonoBehaviour
{
    public string serverUrl;
    public GameController gameController;
    public Text[] bestNames;
    public Text[] bestScores;
    public Text playerResult;

    public bool PlayerIsCreated;

    public IEnumerator PostScores(string name, double score)
    {
        // The invariant culture writes 1500.5 with a dot, as the server parses it. The name is
        // escaped so that a space or & stays inside the name parameter.
        WWW www = new WWW(serverUrl + "add?name=" + System.Uri.EscapeDataString(name) + "&score=" + score.ToString(CultureInfo.InvariantCulture));
        yield return www;
        if (www.error != null)
        {
            Debug.Log("Score not posted: " + www.error);
            yield break;
        }
        gameController.createdRecord = 1;
        // The server answers with the new record's 1-based id, for example "3" for the third
        // record added.
        gameController.dataID = int.Parse(www.text);
        PlayerIsCreated = true;
        yield return StartCoroutine(GetBest(score));
    }

    public IEnumerator UpdateScore(string name, double score, int id)
    {
        WWW www = new WWW(serverUrl + "update?id=" + id + "&name=" + System.Uri.EscapeDataString(name) + "&score=" + score.ToString(CultureInfo.InvariantCulture));
        yield return www;
        if (www.error != null)
        {
            Debug.Log("Score not updated: " + www.error);
            yield break;
        }
        yield return StartCoroutine(GetBest(score));
    }

    IEnumerator GetBest(double score)
    {
        WWW www = new WWW(serverUrl + "best");
        yield return www;
        if (www.error != null)
        {
            Debug.Log("High scores not loaded: " + www.error);
            yield break;
        }
        // The rows are cleared first, so with only two records, rows three to five stay blank. A
        // line "Anvil\t1500" gives the name Anvil and the score 1.5k.
        resetTexts();
        string[] lines = www.text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < lines.Length && i < bestNames.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            bestNames[i].text = cells[0];
            bestScores[i].text = SIPrefix.GetClicks(double.Parse(cells[1], CultureInfo.InvariantCulture));
        }
        playerResult.text = SIPrefix.GetClicks(score);
    }

    public void Load()
    {
        PlayerIsCreated = gameController.createdRecord == 1;
        StartCoroutine(GetFeeds());
    }

    IEnumerator GetFeeds()
    {
        WWW www = new WWW(serverUrl + "feeds");
        yield return www;
        if (www.error != null)
        {
            Debug.Log("Feeds not loaded: " + www.error);
            yield break;
        }
        List<Feed> feeds = new List<Feed>();
        foreach (string line in www.text.Split('\n'))
        {
            string[] cells = line.Split('\t');
            if (cells.Length == 3)
            {
                feeds.Add(new Feed(cells[0], cells[1], cells[2]));
            }
        }
        FeedsManager.Instance.LoadFromServer(feeds);
    }

    public void resetTexts()
    {
        for (int i = 0; i < bestNames.Length; i++)
        {
            bestNames[i].text = string.Empty;
            bestScores[i].text = string.Empty;
        }
        playerResult.text = string.Empty;
    }
}
