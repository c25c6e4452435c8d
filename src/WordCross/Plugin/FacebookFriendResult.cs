/*
 * Reads Facebook friend-list response dictionaries into FacebookUser values and the cursor for the
 * next page.
 */
using System.Collections.Generic;
using Facebook.Unity;

namespace WordCross.Plugin
{
    
    public struct FacebookUser
    {
        public string nickname;
        public string id;

        public FacebookUser(string id, string nickname)
        {
            this.nickname = nickname;
            this.id = id;
        }
    }
    public class FacebookFriendResultHelper
    {
        /// <summary>
        /// Returns the "after" cursor only when "paging" and its "next" entry both exist, reading
        /// the cursor from paging's "cursors" map. Otherwise it returns null, so a null result
        /// marks the last page.
        /// </summary>
        public static string GetNextPage(IDictionary<string, object> data)
        {
            if (!data.ContainsKey("paging"))
            {
                return null;
            }
            data = data["paging"] as IDictionary<string,object>;
            if (!data.ContainsKey("next"))
            {
                return null;
            }
            data = data["cursors"] as IDictionary<string, object>;

            string afterCursor;

            // afterCursor stays null when "after" is missing or not a string.
            Utilities.TryGetValue<string>(data, "after",out afterCursor);

            return afterCursor;

        }

        /// <summary>
        /// Returns null when there is no "data" key, but an empty list when "data" holds no
        /// entries. Each entry is indexed directly for "name" and "id", so a missing key throws. A
        /// value that is not a string becomes null through the as cast.
        /// </summary>
        public static List<FacebookUser> GetData(IDictionary<string, object> data)
        {
            
            List<FacebookUser> resultList = new List<FacebookUser>();
            
            if (!data.ContainsKey("data"))
            {
                return null;
            }
            
            
            List<object> dataList = data["data"] as List<object>;
            for (var i = 0; i < dataList.Count; i++)
            {
                IDictionary<string, object> friend = dataList[i] as IDictionary<string, object>;
                string name = friend["name"] as string;
                string id = friend["id"] as string;
                
                resultList.Add(new FacebookUser(id,name));
            }

            return resultList;
        }
    }
}
