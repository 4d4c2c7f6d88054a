/*
 * Decides whether a file-system path or a registry key lies under one of a fixed set of
 * application locations. The constructor fills two lists of lower-cased location prefixes once.
 * IsApplicationPath and IsApplicationRegistry then give the query a trailing separator, lower-case
 * it and test it against those lists by substring match. Failures while building or testing are
 * logged rather than thrown, so a list may be left partly filled and a test then returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace BrileDor.Base
{
    public class cAppLocationUtils
    {
        /// <summary>
        /// Lower-cased folder prefixes: the startup path, then the parent directories of the
        /// per-user and common app-data paths, each with a separator appended.
        /// </summary>
        private List<string> lsFileLocations;
        /// <summary>
        /// Lower-cased registry key prefixes, each ending with the separator, so a stored key is
        /// not also matched by a longer sibling name that merely starts with it.
        /// </summary>
        private List<string> lsRegistryLocations;
        public cAppLocationUtils()
        {
            try
            {
                lsFileLocations = new List<string>();

                lsRegistryLocations = new List<string>();
                // Each builder catches its own exceptions, so a failure while filling the file
                // list still lets the registry list be filled.
                AddTheLocationsAndRegistry();
                // Registry entries are stored lower-cased, since queries are lower-cased
                // before matching.
                SetRegistrLocations();
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException(Constants.AppCore.String_AppLocationUtils, ex);
            }

        }

        private void AddTheLocationsAndRegistry()
        {
            try
            {
                lsFileLocations.Add(GlobalObjects.GetApplicationStartupPath().ToLower());
                // GetDirectoryName drops the last path segment, so this entry covers the folder
                // that contains the app-data path, not just that path.
                lsFileLocations.Add(Path.GetDirectoryName(GlobalObjects.GetUserAppData()).ToLower() + Constants.PathSep);
                lsFileLocations.Add(Path.GetDirectoryName(GlobalObjects.GetCommonAppData()).ToLower() + Constants.PathSep);
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException(Constants.AppCore.String_AppLocationUtilsPopulateAppLocation, ex);
            }
        }
        private void SetRegistrLocations()
        {
            try
            {
                lsRegistryLocations.Add(GlobalObjects.GetCommonCompanyAppDataKey().ToLower() + Constants.PathSep);
                lsRegistryLocations.Add(GlobalObjects.GetUserCompanyAppDataKey().ToLower() + Constants.PathSep);
                lsRegistryLocations.Add(GlobalObjects.GetCommonVARAppDataKey().ToLower() + Constants.PathSep);
            }
            catch (Exception ex)
            {

                GlobalObjects.AppLogger.LogException(Constants.AppCore.String_AppLocationUtilsLoadTaskProgram, ex);
            }
        }
        /// <summary>
        /// This function is used to detect if incoming query is a potential application Location
        /// using pre defined file system locations 
        /// </summary>

        public bool IsApplicationPath(string sLocation)
        {

            bool isApplicationLocation = false;
            try
            {
                if (!string.IsNullOrEmpty(sLocation))
                {
                    // Appending the separator lets a query that names a stored folder itself,
                    // without a trailing separator, still contain the stored entry, which ends
                    // with one.
                    if (!sLocation.EndsWith(Constants.PathSep))
                    {
                        sLocation = sLocation + Constants.PathSep;
                    }
                    // True when any stored prefix occurs anywhere in the lower-cased query. Null
                    // or empty input, or an exception, leaves the result false.
                    isApplicationLocation = lsFileLocations.Where(X => sLocation.ToLower().Contains(X)).Count() > 0;

                }
            }

            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.AppCore.String_AppLocationUtils, ex);
            }
            return isApplicationLocation;
        }

        /// <summary>
        /// This function is used to detect if incoming query is a potential application registry key
        /// using pre defined registry locations 
        /// </summary>

        public bool IsApplicationRegistry(string sLocation)
        {

            bool isApplicationLocation = false;
            try
            {
                if (!string.IsNullOrEmpty(sLocation))
                {

                    if (!sLocation.EndsWith(Constants.PathSep))
                    {
                        sLocation = sLocation + Constants.PathSep;
                    }
                    // Same substring test as IsApplicationPath, run against the registry prefixes.
                    isApplicationLocation = lsRegistryLocations.Where(X => sLocation.ToLower().Contains(X)).Count() > 0;

                }
            }

            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Constants.AppCore.String_AppLocationUtils, ex);
            }
            return isApplicationLocation;
        }


    }
}
