/*
 * Data holders for sign-in features: a listed entry, a last-sign-in summary, a per-site
 * configuration and a user record. Every property is a plain get/set over a private field, with no
 * validation. Unset values keep their defaults: 0 for long, null for string and DateTime.MinValue
 * for DateTime. wap_signin_Model is the row type that the admin list page receives from
 * wap_signin_BLL.GetListVo.
 */
using System;

namespace BralaRia.ClassManager.Model
{
    /// <summary>
    ///  签到 
    /// </summary>
    [Serializable]
    public class wap_signin_Model
    {
        /// <summary>
        /// The parameterless constructor lets callers and serializers create an instance and then
        /// set properties one at a time. The Serializable attribute is on this class and on none of
        /// the other three here.
        /// </summary>
        public wap_signin_Model() { }
        /// <summary>
        /// The admin list passes "id" as the ordering key when it fetches these rows.
        /// </summary>
        private long _id;
        public long id
        {
            get { return _id; }
            set { _id = value; }
        }

        private long _userid;
        public long userid
        {
            get { return _userid; }
            set { _userid = value; }
        }

        /// <summary>
        /// Every list query on the admin page is limited by siteid.
        /// </summary>
        private long _siteid;
        public long siteid
        {
            get { return _siteid; }
            set { _siteid = value; }
        }

        /// <summary>
        /// Unrelated in this code to the admin page's paging total, which is a separate count from
        /// GetListCount.
        /// </summary>
        private long _Total;
        public long Total
        {
            get { return _Total; }
            set { _Total = value; }
        }

        /// <summary>
        /// The admin page's keyword search matches a content column with LIKE '%key%'.
        /// </summary>
        private string _content;
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        /// <summary>
        /// date and LastSigninTime are non-nullable, so a missing value reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        private DateTime _date;
        public DateTime date
        {
            get { return _date; }
            set { _date = value; }
        }

        private DateTime _LastSigninTime;
        public DateTime LastSigninTime
        {
            get { return _LastSigninTime; }
            set { _LastSigninTime = value; }
        }

        private long _idnum;
        public long idnum
        {
            get { return _idnum; }
            set { _idnum = value; }
        }
    }

    /// <summary>
    /// Repeats idnum and LastSigninTime with the same names and types as wap_signin_Model, so the
    /// values copy between the two without conversion.
    /// </summary>
    public class wap_signin_Model_Total
    {
        public wap_signin_Model_Total() { }

        private long _idnum;
        public long idnum
        {
            get { return _idnum; }
            set { _idnum = value; }
        }

        private DateTime _LastSigninTime;
        public DateTime LastSigninTime
        {
            get { return _LastSigninTime; }
            set { _LastSigninTime = value; }
        }
    }

    /// <summary>
    /// One configuration record, keyed by id and siteid. Most numeric settings are long, and a few
    /// are strings.
    /// </summary>
    public class wap_signin_Model_config
    {
        public wap_signin_Model_config() { }

        private long _id;
        public long id
        {
            get { return _id; }
            set { _id = value; }
        }

        private long _coin;
        public long coin
        {
            get { return _coin; }
            set { _coin = value; }
        }

        private long _experience;
        public long experience
        {
            get { return _experience; }
            set { _experience = value; }
        }

        private string _face;
        public string face
        {
            get { return _face; }
            set { _face = value; }
        }

        /// <summary>
        /// SigninCap and SigninFloor are independent longs. Nothing here keeps SigninFloor at or
        /// below SigninCap.
        /// </summary>
        private long _SigninCap;
        public long SigninCap
        {
            get { return _SigninCap; }
            set { _SigninCap = value; }
        }

        private long _SigninFloor;
        public long SigninFloor
        {
            get { return _SigninFloor; }
            set { _SigninFloor = value; }
        }

        /// <summary>
        /// CoinIncrease and ExperienceIncrease are strings, while ALLCoinIncrease is long. Code
        /// that needs numbers from the string fields must convert them and must handle null, the
        /// unset default.
        /// </summary>
        private string _CoinIncrease;
        public string CoinIncrease
        {
            get { return _CoinIncrease; }
            set { _CoinIncrease = value; }
        }

        private string _ExperienceIncrease;
        public string ExperienceIncrease
        {
            get { return _ExperienceIncrease; }
            set { _ExperienceIncrease = value; }
        }

        private long _NewSigninTop;
        public long NewSigninTop
        {
            get { return _NewSigninTop; }
            set { _NewSigninTop = value; }
        }

        private long _StarSigninTop;
        public long StarSigninTop
        {
            get { return _StarSigninTop; }
            set { _StarSigninTop = value; }
        }

        private long _FirstSigninCoin;
        public long FirstSigninCoin
        {
            get { return _FirstSigninCoin; }
            set { _FirstSigninCoin = value; }
        }

        private long _FirstSigninExperience;
        public long FirstSigninExperience
        {
            get { return _FirstSigninExperience; }
            set { _FirstSigninExperience = value; }
        }

        private long _ALLFirstSigninCoin;
        public long ALLFirstSigninCoin
        {
            get { return _ALLFirstSigninCoin; }
            set { _ALLFirstSigninCoin = value; }
        }

        private long _ALLFirstSigninExperience;
        public long ALLFirstSigninExperience
        {
            get { return _ALLFirstSigninExperience; }
            set { _ALLFirstSigninExperience = value; }
        }

        private long _ALLCoinIncrease;
        public long ALLCoinIncrease
        {
            get { return _ALLCoinIncrease; }
            set { _ALLCoinIncrease = value; }
        }

        private string _Sitename;
        public string Sitename
        {
            get { return _Sitename; }
            set { _Sitename = value; }
        }

        private string _Greetings;
        public string Greetings
        {
            get { return _Greetings; }
            set { _Greetings = value; }
        }

        private long _siteid;
        public long siteid
        {
            get { return _siteid; }
            set { _siteid = value; }
        }

        /// <summary>
        /// Stored as a plain string with no processing in this class.
        /// </summary>
        private string _DLLKEY;
        public string DLLKEY
        {
            get { return _DLLKEY; }
            set { _DLLKEY = value; }
        }

    }

    /// <summary>
    /// Pairs userid and siteid with three string fields. The setters store values exactly as given,
    /// with no trimming or transformation.
    /// </summary>
    public class wap_signin_Model_user
    {
        public wap_signin_Model_user() { }

        private long _userid;
        public long userid
        {
            get { return _userid; }
            set { _userid = value; }
        }

        private long _siteid;
        public long siteid
        {
            get { return _siteid; }
            set { _siteid = value; }
        }

        private string _nickname;
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }

        private string _password;
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }

        private string _moneyname;
        public string moneyname
        {
            get { return _moneyname; }
            set { _moneyname = value; }
        }



    }
}
