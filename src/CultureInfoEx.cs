/*
 * Extends CultureInfo with a display name for the language. The constructor sorts the culture name
 * once into a private country code, and DisplayLanName returns a fixed Chinese name for zh-CN and
 * zh-TW and the culture's NativeName for any other culture.
 */
using System.Globalization;

namespace Dragon
{
    public class CultureInfoEx : CultureInfo
    {
        private enum CountryCode
        {
            OTHERS = 0,
            CHINA = 86,
            TAIWAN = 886,
            UNDEFINED = 0xFF
        };

        CountryCode countryCode = CountryCode.UNDEFINED;
        /// <summary>
        /// The base constructor runs first, so a name that CultureInfo rejects throws before any
        /// classification. The comparison ignores case: "ZH-tw" gives TAIWAN, and every other name,
        /// such as "en-US", gives OTHERS.
        /// </summary>
        public CultureInfoEx(string strCountry):base(strCountry)
        {
            if (string.Compare(strCountry, "zh-CN", true) == 0)
            {
                countryCode = CountryCode.CHINA;
            }
            else if (string.Compare(strCountry, "zh-TW", true) == 0)
            {
                countryCode = CountryCode.TAIWAN;
            }
            else
            {
                countryCode = CountryCode.OTHERS;
            }
        }

        public string DisplayLanName
        {
            get
            {
                string _nameLan = base.NativeName;

                switch (countryCode)
                {
                    case CountryCode.CHINA:
                        {
                            _nameLan = "简体中文";
                            break;
                        }
                    case CountryCode.TAIWAN:
                        {
                            _nameLan = "繁體中文";
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                return _nameLan;
            }
        }
    }
}
