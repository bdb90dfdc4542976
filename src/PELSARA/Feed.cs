/*
 * Feed entry holding a title, content and localization string plus a read flag. It is marked
 * Serializable so Serializer can write lists of it with BinaryFormatter.
 */
using System;

namespace PELSARA
{
    [Serializable]
    public class Feed
    {
        string Title;
        string Content;
        string localization;
        public bool isReaded;

        public Feed(string _title, string _content, string _localization)
        {
            Title = _title;
            Content = _content;
            localization = _localization;
            // New entries always start unread.
            isReaded = false;
        }

        public string getTitle()
        {
            return Title;
        }

        public string getContent()
        {
            return Content;
        }

        public string getLocalization()
        {
            return localization;
        }

         public bool IsReaded()
        {
            return isReaded;
        }

    }
}
