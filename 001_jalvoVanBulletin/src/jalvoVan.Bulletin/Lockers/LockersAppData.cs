/*
 * Keeps app-wide locker state in one lazily created instance and turns lists of shared users or
 * group names into a single comma-separated string. Instance builds the object on first read and
 * returns the same object afterwards. LockerGroupsName set through it is therefore seen by every
 * later reader.
 */
using System.Linq;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using jalvoVan.Bulletin.Lockers.Models;

namespace jalvoVan.Bulletin.Lockers
{
    [ExcludeFromCodeCoverage]
    public sealed class LockersAppData
    {
        static LockersAppData _lockerInstance;

        public string LockerGroupsName { get; set; } = string.Empty;

        /// <summary>
        /// The constructor is private, so Instance is the only way to get an object.
        /// </summary>
        LockersAppData() { }

        public static LockersAppData Instance
        {
            get
            {
                if (_lockerInstance == null)
                {
                    _lockerInstance = new LockersAppData();
                }

                return _lockerInstance;
            }
        }
        /// <summary>
        /// Joins each user's SharedUserName with commas, and an empty list gives an empty string.
        /// An empty result so far counts as "nothing yet", so leading empty names are dropped:
        /// names "", "b" give "b".
        /// </summary>
        public string ExtractStringFromList(List<UserMeta> users)
        {
            var finalString = "";
            foreach (var user in users)
            {

                if (finalString == "")
                {
                    finalString = user.SharedUserName;
                }
                else
                {
                    StringBuilder result = new StringBuilder();
                    result.Append(finalString);
                    result.Append(",");
                    result.Append(user.SharedUserName);

                    finalString = result.ToString();
                }
            }

            return finalString;
        }

        /// <summary>
        /// Joins plain strings the same way: "a", "", "b" gives "a,,b", because the comma is
        /// skipped only while the result is still empty.
        /// </summary>
        public string ExtractStringFromList(List<string> groups)
        {
            var finalString = "";
            foreach (var user in groups)
            {

                if (finalString == "")
                {
                    finalString = user;
                }
                else
                {
                    StringBuilder result = new StringBuilder();
                    result.Append(finalString);
                    result.Append(",");
                    result.Append(user);

                    finalString = result.ToString();
                }
            }

            return finalString;
        }
    }
}
