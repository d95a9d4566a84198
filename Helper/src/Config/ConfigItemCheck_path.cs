/*
 * Validates a path setting. After environment variables are expanded, a rooted path must name an
 * existing directory, while a relative path is always accepted. The check keeps no settings of its
 * own, so the copy, extend and XML members do nothing.
 */
using System;
using System.IO;
using System.Xml;

namespace Helper.Config
{
    public class ConfigItemCheck_path : ConfigItemCheck
    {
        #region publish interface

        public ConfigItemCheck_path()
        {
        }

        public override void CheckSetOk(object value)
        {
            if(!CheckValue(value))
            {
                // The message is built from the rejected value cast to string.
                throw new MelronoValueCheckException(HelperMessageResource.ConfigItemCheck_PathExist, (string)value);
            }
        }

        public override bool CheckValue(object value)
        {
            string v;
            try
            {
                v = value as string;
            }
            catch(Exception e)
            {
                throw new MelronoValueCheckException(HelperMessageResource.ConfigItemCheck_ConvertToString, e);
            }
            // Variables are expanded before the rooted test. A value whose variable expands to an
            // absolute path is therefore checked against the disk.
            var val_expand = PathHelper.ExpandEnvironmentVariables(v, false);
            // A relative path cannot be resolved here, so it passes unchecked.
            if(Path.IsPathRooted(val_expand))
            {
                if(!Directory.Exists(val_expand))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The check has no state, so there is nothing to merge, read from XML, save or copy.
        /// </summary>
        public override void ExtendCheck(ConfigItemCheck srcItemCheck)
        {
        }

        public override void GetFromNode(XmlNode node)
        {
        }

        public override void Get_XML_SaveAttributes(XmlDocument doc, XmlNode node)
        {
        }

        public override string ToString()
        {
            // Describes the rule as localized text from the resources rather than showing values.
            return HelperMessageResource.ConfigItemCheck_ValidPath;
        }

        public override void CopyValues(ConfigItemCheck srcItemCheck)
        {
        }

        #endregion publish interface
    }
}
