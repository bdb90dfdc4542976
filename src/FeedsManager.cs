/*
 * Keeps a list of feed entries, merges a server list with the cached copy, and builds UI items for
 * the entries that match a language. LoadFromServer reads the cache first so that
 * CompareOldAndNewFeeds can count how many entries are new, then saves the server list and adopts
 * it. That count shows on mesNumber until the feed button is pressed, which blanks it through
 * SetDirtyRead(true) and rebuilds the items for the current language. dirtyRead and difference are
 * the state shared between the comparison and the badge.
 */
using UnityEngine;
using System.Collections.Generic;
using PELSARA;
using UnityEngine.UI;

public class FeedsManager : Singleton<FeedsManager> 
{
    /// <summary>
    /// Casts the base class's lazily found instance to this type; the setter replaces the stored
    /// instance.
    /// </summary>
    public static FeedsManager Instance
    {
        get { return ((FeedsManager)mInstance); }
        set { mInstance = value; }
    }


    public Transform FeedHolder;
    public GameObject FeedItemPrefab;
    public Button FeedBtn;
    public Text mesNumber;
    public List<Feed> allFeeds = new List<Feed>();
    public bool dirtyRead;
    public int difference;


    public void LoadFromCache()
    {
        allFeeds =  Serializer.LoadAllFeeds();
    }
    	
    public void LoadFromServer(List<Feed> ServerFeeds)
    {
        // The cache must be loaded first, or difference would be measured against whatever list is
        // in memory; for example, 5 cached and 8 from the server gives difference 3.
        LoadFromCache();
        CompareOldAndNewFeeds(ServerFeeds);
        Serializer.SaveFeed(ServerFeeds);
        allFeeds = ServerFeeds;
    }

    public void UpdateFeedUI(string _LocalizationID)
    {
        if (allFeeds!=null)
        {
            DeleteAllOldItems();

            // Walks from last to first, and each new item is appended under FeedHolder, so the
            // last entry in the list appears at the top.
            for (int i = allFeeds.Count - 1; i >= 0 ; i--)
            {
              if(allFeeds[i].getLocalization().Equals(_LocalizationID))
                  GenerateItemPrefab(allFeeds[i]);
              
            }
        }
        else
        {
            Debug.Log("Feeds is empty");
        }
    }

    public void CompareOldAndNewFeeds(List<Feed> newFeeds)
    {
        if (allFeeds!=null)
        {
            // When the phone holds more entries than the server list, difference and the badge
            // keep their previous values.
            if (allFeeds.Count <= newFeeds.Count)
            {
                difference = newFeeds.Count - allFeeds.Count;
                SetDirtyRead(false);
            }
            else
            {
                Debug.Log("Warrning: Feeds count in Phone is more than in server database: " + allFeeds.Count + ":" + newFeeds.Count);
            }
        }
        else
        {
            difference = newFeeds.Count;
            SetDirtyRead(false);
        }
       
    }

    public void _FeedBtnPressed()
    {
        SetDirtyRead(true);
        string language = LocalizationManager.Instance.GetCurLanguage().LanguageIDinDB;
        Debug.Log(language);
        UpdateFeedUI(language);

    }

    public void SetDirtyRead(bool _dirtyRead)
    {
        dirtyRead = _dirtyRead;
        // Once read the badge is blank; otherwise it shows difference, for example "3".
        mesNumber.text = _dirtyRead ? string.Empty : difference.ToString();
    }

    private void DeleteAllOldItems()
    {
        // Children tagged DontDelete are kept; Unity's Destroy takes effect at the end of the
        // frame, so childCount and the indexes stay stable during this loop.
        for (int i = 0; i < FeedHolder.childCount; i++)
        {
            if (!FeedHolder.GetChild(i).gameObject.tag.Equals("DontDelete") )
            {
                Destroy(FeedHolder.GetChild(i).gameObject);
            }            
        }
    }


    private void GenerateItemPrefab(Feed mes)
    {
        GameObject message = Instantiate(FeedItemPrefab);
        message.transform.FindChild("Title").GetComponent<Text>().text =  mes.getTitle();
        message.transform.FindChild("Content").GetComponent<Text>().text = mes.getContent();
        // Passing false keeps the prefab's local layout relative to FeedHolder instead of its
        // world position.
        message.transform.SetParent(FeedHolder,false);

    }
}
