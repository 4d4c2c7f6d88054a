/*
 * Removes traces of a named entry from the JSON files of a Chrome-style profile folder and resets
 * some preference values. DeleteBadProfile splits the given path into a profile folder and an
 * entry name. It then edits "Web Data" and "Preferences" and deletes the matching "Local Storage"
 * subfolder. Each editor reads the whole file, parses it with JSON.NET, changes tokens in memory
 * and rewrites the file in one pass. Its own catch logs any failure and returns without
 * rethrowing. ResetChromeProfilePreference finds a profile folder, taken from "Local State" when
 * no path is given, and blanks its metrics id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using BrileDor.Utility;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace BrileDor.Base.SecCleaner
{
    public class cChromePreference
    {
        internal void DeleteBadProfile(string path)
        {
            try
            {
                // Going up two directory levels yields the profile folder, and the last segment is
                // the entry name: "C:\U\Default\Local Storage\x" gives profileName "C:\U\Default"
                // and name "x".
                string profileName = Path.GetDirectoryName(Path.GetDirectoryName(path));
                string name = Path.GetFileName(path);
                // Both JSON editors catch their own exceptions, so a failure in either still lets
                // the later steps run.
                DeleteusernameFormString(profileName, name);
                DeleteProfile(profileName, name);
                // For a path shaped like the example above, this rebuilds the original path, so
                // the folder that named the entry is deleted last.
                cFileSystemHelper.DeleteDirectoryRecursive(string.Format(@"{0}\{1}\{2}", profileName, "Local Storage", name));
            }
            catch (Exception ex)
            {
                // Only errors from the path calls or the directory delete reach this catch.
                GlobalObjects.AppLogger.LogException("Error while deleting bad Preference", ex);
            }
        }


        /// <summary>
        /// Drops the property keyed by name from the root "map_name_to_form_data" object in "Web
        /// Data" and saves the file only when the name test passes.
        /// </summary>
        private void DeleteusernameFormString(string profileName, string name)
        {
            try
            {
                if (cFileSystemHelper.DirectoryExistsManaged(profileName))
                {
                    string fileName = Path.Combine(profileName, "Web Data");
                    if (cFileSystemHelper.FileExistsManaged(fileName))
                    {
                        string contains = File.ReadAllText(fileName);
                        string findThis = "\"name_value_pair\":{\"name\":\""+name+"\"";
                        // A file that is not a JSON object throws here and ends in the catch,
                        // leaving the file unchanged.
                        JObject jObject = JObject.Parse(contains);
                        if (jObject != null)
                        {
                            string selectThis = "map_name_to_form_data";
                            JToken jtoken = jObject.SelectToken(selectThis);
                            if(jtoken!=null)
                            {
                                JObject obj = jtoken as JObject;
                                // This is a substring search over the serialized parent property,
                                // so it also passes when name appears inside a value or a longer
                                // key.
                                if ((obj.Parent).ToString().Contains(name))
                                {
                                    (obj.Property(name)).Remove();
                                    // Puts the edited object back at the same path in the root
                                    // document before it is serialized.
                                    jObject.SelectToken(selectThis).Replace(obj);

                                    // The StreamWriter truncates the file, and Write serializes
                                    // the whole tree through JToken.ToString, which uses indented
                                    // formatting.
                                    using (StreamWriter w = new StreamWriter(fileName))
                                    {
                                        w.Write(jObject);
                                        w.Close();
                                        w.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while deleteing username and form from web data", ex);
            }
        }

        /// <summary>
        /// Applies every "Preferences" edit to one in-memory tree and writes it once at the end, so
        /// an exception before the write leaves the file as it was.
        /// </summary>
        private void DeleteProfile(string profileName, string name)
        {
            try
            {
                string fileName = Path.Combine(profileName, "Preferences");
                if (cFileSystemHelper.FileExistsManaged(fileName))
                {
                    string contains = File.ReadAllText(fileName);
                    string findThis = "\"profiles_order\":[\"" + name + "\"]";
                    string text = "";
                    JObject jObject = JObject.Parse(contains);
                    if (jObject != null)
                    {
                        // The replacement is the JSON string "0", not the number 0.
                        text = "autofill.last_version_deduped";
                        if (jObject.SelectToken(text)!=null)
                           jObject.SelectToken(text).Replace("0");

                        text = "profile.profiles_order";
                        if (jObject.SelectToken(text) != null)
                        {
                            // Works on the array itself: entries equal to name are removed and
                            // the token stays an array.
                            RemoveArrayEntry(jObject, text, name);
                        }

                        // Follows the same substring test and property removal as in
                        // DeleteusernameFormString.
                        text = "profile.default_content_setting_values";
                        JToken jtoken = jObject.SelectToken(text);
                        if(jtoken!=null)
                        {
                            JObject obj = jtoken as JObject;
                            if ((obj.Parent).ToString().Contains(name))
                            {
                                (obj.Property(name)).Remove();
                                jObject.SelectToken(text).Replace(obj);
                            }
                        }
                        
                        text = "map_name_to_form_data";
                        JToken jtoken1 = jObject.SelectToken(text);
                        if (jtoken1 != null)
                        {
                            JObject obj = jtoken1 as JObject;
                            if ((obj.Parent).ToString().Contains(name))
                            {
                                (obj.Property(name)).Remove();
                                jObject.SelectToken(text).Replace(obj);
                            }
                        }

                        text = "profile.account_time_to_value";
                        if (jObject.SelectToken(text) != null)
                        {
                            RemoveArrayEntry(jObject, text, name);
                        }
                        text = "profile.last_active_profiles";
                        if (jObject.SelectToken(text) != null)
                        {
                            RemoveArrayEntry(jObject, text, name);
                        }
                        text = "signin.guest_was_active_recently";
                        if (jObject.SelectToken(text) != null)
                        {
                            // Sign-in flags become JSON false, and the three string fields below
                            // become empty strings.
                            jObject.SelectToken(text).Replace((bool)false);
                        }
                        text = "signin.multiprofile_safety_locally_enabled";
                        if (jObject.SelectToken(text) != null)
                        {
                            jObject.SelectToken(text).Replace((bool)false);
                        }
                        text = "signin.old_gaia_cookie";
                        if (jObject.SelectToken(text) != null)
                        {
                            jObject.SelectToken(text).Replace((string)"");
                        }
                        text = "signin.remembered_password";
                        if (jObject.SelectToken(text) != null)
                        {
                            jObject.SelectToken(text).Replace((string)"");
                        }
                        text = "signin.sentinel_string";
                        if (jObject.SelectToken(text) != null)
                        {
                            jObject.SelectToken(text).Replace((string)"");
                        }
                        text = "profile.metrics_id";
                        if (jObject.SelectToken(text) != null)
                        {
                            jObject.SelectToken(text).Replace("");
                        }
                        // The file is rewritten even when none of the paths above were present.
                        using (StreamWriter w = new StreamWriter(fileName))
                        {
                            w.Write(jObject);
                            w.Close();
                            w.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while deleting bad profile", ex);
            }
        }


        /// <summary>
        /// Removes from the array at text each string item that equals name exactly,
        /// case-sensitively. A missing path or a token that is not an array is left alone. For
        /// example, ["a","x","x",1] with name "x" becomes ["a",1].
        /// </summary>
        private static void RemoveArrayEntry(JObject jObject, string text, string name)
        {
            JArray arr = jObject.SelectToken(text) as JArray;
            if (arr == null)
                return;
            // ToList takes a snapshot of the matches first, because removing items from a JArray
            // while enumerating it throws.
            foreach (JToken item in arr.Where(t => t.Type == JTokenType.String && (string)t == name).ToList())
                item.Remove();
        }

        /// <summary>
        /// Blanks profile.metrics_id in the Preferences file of one profile and rewrites the file
        /// even when that key is absent.
        /// </summary>
        internal void ResetChromeProfilePreference(string path="")
        {
            try
            {
                // An empty path falls back to the last used profile. A rooted path replaces the
                // user-data base, because Path.Combine returns the rooted second argument.
                path = Path.Combine(GlobalObjects.GetGoogleUserDataPath(), string.IsNullOrEmpty(path) ? GetCurrentDefaultChromeProfile() : path);
                string fileName = Path.Combine(path, "Preferences");
                if (cFileSystemHelper.FileExistsManaged(fileName))
                {
                    string contains = File.ReadAllText(fileName);
                    string text = "";
                    JObject jObject = JObject.Parse(contains);
                    if (jObject != null)
                    {
                        text = "profile.metrics_id";
                        if (jObject.SelectToken(text) != null)
                        {
                            jObject.SelectToken(text).Replace("");

                        }
                        using (StreamWriter w = new StreamWriter(fileName))
                        {
                            w.Write(jObject);

                            w.Close();
                            w.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while deleting bad profile", ex);
            }
        }

        /// <summary>
        /// Reads profile.last_used from "Local State". The result is "" when that file is missing
        /// and "Default" when the value is empty or reading fails.
        /// </summary>
        private string GetCurrentDefaultChromeProfile()
        {
            string result = "";
            try
            {
                string fileName = string.Format(@"{0}\{1}", GlobalObjects.GetGoogleUserDataPath(), "Local State");
                if (File.Exists(fileName))
                {
                    // A missing "profile" key makes the second SelectToken run on null, and that
                    // exception is turned into "Default" by the catch. Convert.ToString on a null
                    // token gives "", which the next check also maps to "Default".
                    result = Convert.ToString(JToken.Parse(File.ReadAllText(fileName))
                   .SelectToken("profile").SelectToken("last_used"));
                    if (string.IsNullOrEmpty(result))
                    {
                        result = "Default";
                    }
                }
            }
            catch (Exception ex)
            {
                result = "Default";
                GlobalObjects.AppLogger.LogException("Error while deleting bad profile", ex);
            }
            return result;
        }
    }
}
