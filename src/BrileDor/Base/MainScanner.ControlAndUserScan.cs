/*
 * Scans registry keys for references that no longer resolve and records each one as a finding.
 * ControlScan walks class-root keys in four phases and hands each key to the Check methods. Those
 * methods read values through _cLightning, test whether the referenced key, file or folder is
 * there, and call AddFinding when it is not. UserScan does the same for the values under a
 * current-user sub tree. Every loop checks _oProcessAsyncBackgroundWorker.CancellationPending
 * before each item, and most loops first offer the key to
 * GlobalObjects.oRegExclusion.AddToExcllist and skip it on a true result.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Runtime.Versioning;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using BrileDor;
using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.Utility;

namespace BrileDor.Base
{
  public partial class MainScanner : cCleanerBase
  {
    /// <summary>
    /// Runs four phases in a fixed order. Each phase first calls _LabelChange with its sub type and
    /// result type, and then walks its keys. Cancellation is checked before each key, and any
    /// exception ends all remaining phases. It is logged, never rethrown.
    /// </summary>
    public void ControlScan()
    {
      // Each Check method catches and logs its own exceptions, so only failures in the
      // enumeration, in the exclusion list or in the progress calls reach this handler.
      try
      {
        this._LabelChange(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1445661116 + -1855670237) ^ 993965487), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1825059993 ^ 1825517421), eSubTypes.Control, REG_RESULT_TYPE.ControlAppID);
        // Phase one enumerates the direct sub keys of a class-root key. Each name is appended to a
        // prefix string, so the Check methods receive a full path under HKEY_CLASSES_ROOT.
        foreach (string name in this._cLightning.EnumKeys(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1548248760 ^ 1548712590)))
        {
          if (!this._oProcessAsyncBackgroundWorker.CancellationPending)
          {
            // A true result from AddToExcllist means the key is excluded, so no check, progress
            // update or count happens for it.
            if (!GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.Control, eExclusionType.KeyExact, cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, name))
            {
              // The three checks run in this fixed order on the same key. Each has its own try
              // block, so a failure in one does not skip the others.
              this.CheckAppIdReference(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1640961154 ^ 1640499398) + name);
              this.CheckServerPaths(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-101268441 ^ -101590941) + name);
              this.CheckTypeLibReference(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-672356855 ^ -672417203) + name);
              // _CurrentPath and _KeyCount run only for keys that passed the exclusion test, so
              // excluded keys are not counted.
              this._CurrentPath(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2134982241 ^ 2135071507), name);
              this._KeyCount();
            }
          }
          else
          {
            // Returning here still runs the finally block, so memory is flushed on cancellation as
            // well.
            this._oProcessAsyncBackgroundWorker.CancelAsync();
            return;
          }
        }
        this._LabelChange(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-1866330524 ^ 1866132943), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1866141210 ^ -1866207856), eSubTypes.Control, REG_RESULT_TYPE.ControlInterfaceType);
        // Phase two walks a different class-root sub key. Its keys go only to
        // CheckInterfaceReferences, which walks each key's whole sub tree.
        foreach (string keyName in this._cLightning.EnumKeys(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1891852647 ^ -1891925449)))
        {
          if (!this._oProcessAsyncBackgroundWorker.CancellationPending)
          {
            if (!GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.Control, eExclusionType.KeyExact, cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, keyName))
            {
              // CheckInterfaceReferences can itself see the cancellation flag and return early.
              // The next iteration here then sees the same flag and leaves ControlScan.
              this.CheckInterfaceReferences(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~1551738268 ^ -1551546713) + keyName);
              this._CurrentPath(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1548248760 ^ 1548469194), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(71668496 ^ 1421187247 ^ 1358370683) + keyName);
              this._KeyCount();
            }
          }
          else
          {
            this._oProcessAsyncBackgroundWorker.CancelAsync();
            return;
          }
        }
        this._LabelChange(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1250652141 - 396793629 ^ 853787660), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2064819938 << 2 ^ 330463364), eSubTypes.Control, REG_RESULT_TYPE.ControlTypeLib);
        // Phase three does not consult the exclusion list, so every enumerated key is checked and
        // counted.
        foreach (string keyName in this._cLightning.EnumKeys(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1445661116 + -1855670237) ^ 993964837)))
        {
          if (!this._oProcessAsyncBackgroundWorker.CancellationPending)
          {
            this.CheckTypeLibFiles(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1634012046 ^ 1633818330) + keyName);
            this._CurrentPath(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1521004816 ^ 1521161314), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(629033753 ^ 628708941) + keyName);
            this._KeyCount();
          }
          else
          {
            this._oProcessAsyncBackgroundWorker.CancelAsync();
            return;
          }
        }
        this._LabelChange(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-873524237 << 5 ^ 2112185096), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1370993802 ^ 1370532120), eSubTypes.Control, REG_RESULT_TYPE.ControlClassSubOpen);
        // Phase four enumerates recursively from an empty sub key, so it can be the largest walk
        // in the scan. Only paths matching one of the two regexes are checked.
        foreach (string str in this.GetSubKeysRecursive(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, ""))
        {
          if (!this._oProcessAsyncBackgroundWorker.CancellationPending)
          {
            // The regexes test the lower-cased path. The exclusion lookup is given the path
            // without its first character, while CheckClassCommand gets the full path.
            if ((this.rgxLinkName.IsMatch(str.ToLower()) || this.rgxDirectory.IsMatch(str.ToLower())) && !GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.Control, eExclusionType.KeyExact, cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, str.Substring(1)))
            {
              this.CheckClassCommand(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, str);
              this._CurrentPath(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1372644214 ^ -1372800520), str);
              this._KeyCount();
            }
          }
          else
          {
            this._oProcessAsyncBackgroundWorker.CancelAsync();
            // break leads to the same place as return here, because nothing follows this loop
            // except the finally block.
            break;
          }
        }
      }
      catch (Exception ex)
      {
        // Logging without rethrowing means callers never see a failure from this scan. They only
        // see that later phases produced no findings.
        GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2134982241 ^ 2135303101), ex);
      }
      finally
      {
        // Runs after normal completion, after cancellation and after an exception.
        MemoryManagement.FlushMemory();
      }
    }

    /// <summary>
    /// A class key without the value is skipped. One whose referenced key exists is also skipped.
    /// Only a dangling reference is passed to AddFinding. Exceptions are logged and swallowed, so
    /// one bad key does not stop the scan.
    /// </summary>
    private void CheckAppIdReference(cRegMainLight.ROOT_KEY ParentKey, string sSubKey)
    {
      try
      {
        // The same value name is used for the existence test and for the read, so the read only
        // happens when the value is present.
        if (!this._cLightning.ValueExists(ParentKey, sSubKey, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1690646890 ^ 1690445690)))
          return;
        string appId = this._cLightning.ReadString(ParentKey, sSubKey, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2115757375 ^ -2115828527));
        // The lookup uses ParentKey, but the finding below is always recorded under
        // HKEY_CLASSES_ROOT. The only caller shown passes that same root.
        if (this._cLightning.KeyExists(ParentKey, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1080861415 ^ 1080802553) + appId))
          return;
        this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, sSubKey, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1558230905 << 3 ^ -419256872), appId, REG_RESULT_TYPE.ControlAppID);
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1748563058 ^ -1749019232), ex);
      }
    }

    /// <summary>
    /// Reads the value named by an empty string on the key itself. When it is a path-like string to
    /// a missing file, the cleaned path is recorded. When the value is empty on an empty key, the
    /// key is recorded as an empty key instead.
    /// </summary>
    private void CheckClassCommand(cRegMainLight.ROOT_KEY ParentKey, string sSubKey)
    {
      try
      {
        // A sub key containing any of these three strings is skipped before any registry read.
        if (sSubKey.Contains(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-327423474 << 4 ^ -944128810)) || sSubKey.Contains(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-797597089 ^ -797786339)) || sSubKey.Contains(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1162681528 ^ 1162477590)))
          return;
        if (this._cLightning.KeyExists(ParentKey, sSubKey))
        {
          string path = this._cLightning.ReadString(ParentKey, sSubKey, "");
          // Values of one to four characters match neither branch and produce no finding. For
          // example, a value of length 3 fails the "> 4" test and the "== 0" test.
          if (path.Length > 4)
          {
            if (this.PathContainsWords(path))
            {
              // The cleaned path is what gets both tested and reported, not the raw value.
              string str = this.CleanPath(path);
              if (!this.FileExists(str))
                this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, sSubKey, MainScanner.sNotGiven, str, REG_RESULT_TYPE.ControlClassSubOpen);
            }
          }
          else if (this.ScanEmptyKey && path.Length == 0 && this._cLightning.KeyIsEmpty(ParentKey, sSubKey))
            this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, sSubKey, MainScanner.sNotGiven, MainScanner.sEmptyKeyValue, REG_RESULT_TYPE.ControlClassSubOpen);
        }
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(952702796 ^ 953026860), ex);
      }
    }

    /// <summary>
    /// Handles a key in one of two ways, chosen by a prefix test. Prefixed keys are only checked
    /// for emptiness. Other keys have two fixed command sub keys checked for paths to missing
    /// files, and these produce ControlClassSubOpen and ControlClassSubEdit findings.
    /// </summary>
    private void CheckClassShellCommands(cRegMainLight.ROOT_KEY ParentKey, string sSubKey)
    {
      try
      {
        string str = "";
        if (sSubKey.Contains(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1111687522 ^ 1111760212)) || sSubKey.Contains(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-672356855 ^ -672416949)) || sSubKey.Contains(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1517665744 ^ 1517461886)))
          return;
        // A key with this prefix never reaches the command sub key checks in the else branch.
        if (sSubKey.StartsWith(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(629033753 ^ 629016595)))
        {
          if (this._cLightning.KeyIsEmpty(ParentKey, sSubKey))
            this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, sSubKey, MainScanner.sNotGiven, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1548248760 ^ 1548711970), REG_RESULT_TYPE.ControlClassSubExt);
        }
        else
        {
          // The two sub key checks are independent, so one key can produce both an open finding
          // and an edit finding.
          if (this._cLightning.KeyExists(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(858722969 ^ 858262561)))
          {
            str = this._cLightning.ReadString(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1250652141 - 396793629 ^ 853788264), "");
            // A value must be longer than four characters and pass PathContainsWords before it is
            // cleaned. For example, a value of length 4 is ignored here.
            if (str.Length > 4 && this.PathContainsWords(str))
            {
              string path = this.CleanPath(str);
              if (!this.FileExists(path))
                this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-916532281 + 1211006916 ^ 294276403), MainScanner.sNotGiven, path, REG_RESULT_TYPE.ControlClassSubOpen);
            }
          }
          if (this._cLightning.KeyExists(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1111646107 ^ 1111835001)))
          {
            str = this._cLightning.ReadString(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2141541062 ^ 2141342756), "");
            if (str.Length > 4 && this.PathContainsWords(str))
            {
              string path = this.CleanPath(str);
              // The second command also requires IsValidPath on the cleaned path, so a missing
              // file alone is not enough here, unlike the first command.
              if (!this.FileExists(path) && this.IsValidPath(path))
                this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-345657051 + -1531429836 ^ -1877281861), MainScanner.sNotGiven, path, REG_RESULT_TYPE.ControlClassSubEdit);
            }
          }
        }
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-564830737 ^ -565034269), ex);
      }
    }

    /// <summary>
    /// Walks the whole sub tree of one key once and reuses that list for two passes. In each pass
    /// only the first sub key containing the pass's marker is examined, and the value read there
    /// must name an existing key under a fixed prefix.
    /// </summary>
    private void CheckInterfaceReferences(cRegMainLight.ROOT_KEY ParentKey, string sSubKey)
    {
      try
      {
        string str = "";
        // GetSubKeysRecursive is called once, so both passes see the same snapshot of the sub
        // tree.
        ArrayList arrayList = this.GetSubKeysRecursive(ParentKey, sSubKey);
        foreach (string name in arrayList)
        {
          if (!this._oProcessAsyncBackgroundWorker.CancellationPending)
          {
            // The first matching sub key ends the pass whether or not the reference resolves, so
            // at most one ControlInterfaceType finding comes from each key.
            if (name.Contains(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1829033350 ^ 1828964548)))
            {
              str = this._cLightning.ReadString(ParentKey, name, "");
              if (this._cLightning.KeyExists(ParentKey, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1838746956 ^ 1839075352) + str))
                break;
              // The sub key where the value was found is reported, not the key passed in.
              this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, name, MainScanner.sNotGiven, str, REG_RESULT_TYPE.ControlInterfaceType);
              break;
            }
          }
          else
          {
            // CancelAsync followed by return skips the second pass as well.
            this._oProcessAsyncBackgroundWorker.CancelAsync();
            return;
          }
        }
        foreach (string name in arrayList)
        {
          if (!this._oProcessAsyncBackgroundWorker.CancellationPending)
          {
            // The second pass runs over the same list as the first, so its result does not depend
            // on where the first pass stopped. It is gated by IsWow64 on every iteration, not
            // once.
            if (name.Contains(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~841016856 ^ -841480541)) && !this.IsWow64())
            {
              str = this._cLightning.ReadString(ParentKey, name, "");
              if (this._cLightning.KeyExists(ParentKey, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~1551738268 ^ -1551546841) + str))
                break;
              // As in the first pass, there is at most one ControlInterfaceProxy finding per key.
              this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, name, MainScanner.sNotGiven, str, REG_RESULT_TYPE.ControlInterfaceProxy);
              break;
            }
          }
          else
          {
            this._oProcessAsyncBackgroundWorker.CancelAsync();
            return;
          }
        }
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1622081683 ^ -1621630971), ex);
      }
    }

    private void CheckServerPaths(cRegMainLight.ROOT_KEY ParentKey, string sSubKey)
    {
      try
      {
        // str is reused by the four independent checks, so one class key can produce up to four
        // ControlProcServer findings.
        string str;
        // Each check first tests that its sub key exists, then reads the value named by an empty
        // string from it.
        if (this._cLightning.KeyExists(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1946981726 ^ -1946913536)))
        {
          str = this._cLightning.ReadString(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1829033350 ^ 1828964900), "");
          // All four checks require a non-empty value that passes PathContainsWords. CleanPath is
          // applied only for the existence test, and IsValidPath is given the raw value. The raw
          // value is what gets reported.
          if (str.Length > 0 && this.PathContainsWords(str) && !this.FileExists(this.CleanPath(str)) && this.IsValidPath(str))
            this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1788059057 ^ -1788117621), MainScanner.sNotGiven, str, REG_RESULT_TYPE.ControlProcServer);
        }
        if (this._cLightning.KeyExists(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-418424767 ^ -418887769)))
        {
          str = this._cLightning.ReadString(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1841781625 ^ -1808092488 ^ -100993497), "");
          if (str.Length > 0 && this.PathContainsWords(str) && !this.FileExists(this.CleanPath(str)) && this.IsValidPath(str))
            this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(858722969 ^ 858272415), MainScanner.sNotGiven, str, REG_RESULT_TYPE.ControlProcServer);
        }
        if (this._cLightning.KeyExists(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(629033753 ^ 628714303)))
        {
          str = this._cLightning.ReadString(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-916910999 ^ -916575153), "");
          if (str.Length > 0 && this.PathContainsWords(str) && !this.FileExists(this.CleanPath(str)) && this.IsValidPath(str))
            this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2065905046 >> 2 ^ -516943138), MainScanner.sNotGiven, str, REG_RESULT_TYPE.ControlProcServer);
        }
        if (this._cLightning.KeyExists(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1866141210 ^ -1866215036)))
        {
          str = this._cLightning.ReadString(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(391602692 ^ 391135846), "");
          // Unlike the other three checks, this one reports the fixed MainScanner.sDefaultKeyData text
          // instead of the value that was read.
          if (str.Length > 0 && this.PathContainsWords(str) && !this.FileExists(this.CleanPath(str)) && this.IsValidPath(str))
            this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(47071511 ^ 46752105), MainScanner.sNotGiven, MainScanner.sDefaultKeyData, REG_RESULT_TYPE.ControlProcServer);
        }
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(633201251 ^ 632996601), ex);
      }
    }

    /// <summary>
    /// Reads a reference from a fixed sub key of the class key and records it when no key of that
    /// name exists under a fixed prefix.
    /// </summary>
    private void CheckTypeLibReference(cRegMainLight.ROOT_KEY ParentKey, string sSubKey)
    {
      try
      {
        if (!this._cLightning.KeyExists(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2134982241 ^ 2135301815)))
          return;
        string subKey = this._cLightning.ReadString(ParentKey, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(910230668 ^ 1203318852 ^ 1912542238), "");
        // An empty value returns here without a finding. Otherwise, a reference whose prefixed key
        // exists also returns without a finding.
        if (subKey.Length <= 0 || this._cLightning.KeyExists(ParentKey, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-332269865 + 1479196458 ^ 1146858325) + subKey))
          return;
        this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, sSubKey + JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-873524237 << 5 ^ 2112183990), MainScanner.sNotGiven, subKey, REG_RESULT_TYPE.ControlTypeLib);
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1992668061 ^ -1992463223), ex);
      }
    }

    /// <summary>
    /// Walks every sub key under one type library key. Names are compared in upper case against two
    /// markers, and the first marker takes precedence when a name contains both.
    /// </summary>
    private void CheckTypeLibFiles(cRegMainLight.ROOT_KEY ParentKey, string sSubKey)
    {
      try
      {
        string str1 = "";
        string str2 = "";
        foreach (string name in this.GetSubKeysRecursive(ParentKey, sSubKey))
        {
          if (!this._oProcessAsyncBackgroundWorker.CancellationPending)
          {
            // Upper-casing makes the marker test case-insensitive, as long as the markers
            // themselves are upper case.
            str1 = name.ToUpper();
            if (str1.Contains(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1841781625 ^ -1808092488 ^ -101005087)))
            {
              // The emptiness test is made on sSubKey, the type library key passed in, while the
              // finding names the matched sub key.
              if (this._cLightning.KeyIsEmpty(ParentKey, sSubKey))
                this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, name, MainScanner.sNotGiven, MainScanner.sDefaultKeyData, REG_RESULT_TYPE.ControlTypeHelp);
            }
            else if (str1.Contains(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2119296919 ^ 2119616165)))
            {
              str2 = this._cLightning.ReadString(ParentKey, name, "");
              // Here IsValidPath is applied to the raw value before CleanPath, which is the
              // reverse of the order used in CheckClassShellCommands.
              if (str2.Length > 0 && this.IsValidPath(str2))
              {
                string path = this.CleanPath(str2);
                // The cleaned path is both tested and reported.
                if (!this.FileExists(path))
                  this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, name, MainScanner.sNotGiven, path, REG_RESULT_TYPE.ControlTypeWin32);
              }
            }
          }
          else
          {
            this._oProcessAsyncBackgroundWorker.CancelAsync();
            // break leaves the loop and the method. ControlScan then sees the pending flag on its
            // next iteration and returns.
            break;
          }
        }
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1687163335 ^ 1687629959), ex);
      }
    }

    /// <summary>
    /// _LabelChange runs outside the try block, so an exception from it is not caught here.
    /// </summary>
    public void UserScan()
    {
      this._LabelChange(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1681861111 >> 5 ^ 52877375), JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(792234559 ^ 792701861), eSubTypes.CurrentUser, REG_RESULT_TYPE.User);
      try
      {
        // The verbose log lines bracket the enumeration and report how many sub keys were found.
        GlobalObjects.AppLogger.WriteLogVerbose(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-468235603 ^ 468685986));
        string path = "";
        // The recursive list is built before any cancellation check, so a cancel request cannot
        // interrupt this walk.
        ArrayList arrayList1 = this.GetSubKeysRecursive(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(517851197 ^ 517655257));
        new ArrayList();
        App_Log appLogger = GlobalObjects.AppLogger;
        string str = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1665894117 ^ -1665967351);
        int count = arrayList1.Count;
        string message = str + count;
        appLogger.WriteLogVerbose(message);
        foreach (string lpSubKey in arrayList1)
        {
          if (!this._oProcessAsyncBackgroundWorker.CancellationPending)
          {
            // A key is skipped when it belongs to another scan section or when the exclusion list
            // claims it. Both are checked before any value is enumerated.
            if (!this.SkipOtherSectionScanPath(eSubTypes.CurrentUser, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, lpSubKey) && !GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.CurrentUser, eExclusionType.KeyExact, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, lpSubKey))
            {
              foreach (string lpValueName in this._cLightning.EnumValues(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, lpSubKey))
              {
                if (!this._oProcessAsyncBackgroundWorker.CancellationPending)
                {
                  // The value's name, not its data, is treated as a path candidate. It must be
                  // longer than four characters and pass PathContainsWords.
                  if (lpValueName.Length > 4 && this.PathContainsWords(lpValueName))
                  {
                    path = this.CleanPath(lpValueName);
                    // A valid path is tested as a file. An invalid one is tested as a folder.
                    if (this.IsValidPath(path))
                    {
                      if (!this.FileExists(path))
                      {
                        // The exclusion lookup is given the value name. For a missing file the
                        // finding's data is read with Registry.GetValue, using a key name
                        // formatted from the root enum and the sub key. The "" + concatenation
                        // turns a null result into an empty string.
                        if (!GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.CurrentUser, eExclusionType.ValueNameContains, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, lpSubKey, lpValueName))
                          this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, lpSubKey, lpValueName, "" + Microsoft.Win32.Registry.GetValue(string.Format(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1739264521 << 6 ^ 356129362), cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, lpSubKey), lpValueName, ""), REG_RESULT_TYPE.User);
                        // A reported missing file skips the folder check below for this value.
                        continue;
                      }
                    }
                    else if (!this.DirectoryExists(path))
                    {
                      // The folder branch gives the exclusion lookup an empty value name, where
                      // the file branch gives it the real name. It records a fixed string as the
                      // data.
                      if (!GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.CurrentUser, eExclusionType.ValueNameContains, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, lpSubKey, ""))
                        this.AddFinding(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, lpSubKey, lpValueName, JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-345657051 + -1531429836 ^ -1877281853), REG_RESULT_TYPE.User);
                      // Same skip as above. When a value is rejected by DirectoryExists it is never
                      // passed on to CheckValuePath.
                      continue;
                    }
                  }
                  // Values that fall through reach here. That means short names, names failing
                  // PathContainsWords, or paths that pass IsValidPath but whose file exists, and each
                  // gets the folder check.
                  if (!GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.CurrentUser, eExclusionType.KeyExact, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, lpSubKey) && !GlobalObjects.oRegExclusion.AddToExcllist(eSubTypes.CurrentUser, eExclusionType.KeyContains, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, lpSubKey))
                  {
                    // This block is also reached when the cleaned name fails IsValidPath but
                    // DirectoryExists finds it. The value's data is read and handed to
                    // CheckValuePath.
                    string folder = this._cLightning.ReadString(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, lpSubKey, lpValueName);
                    this.CheckValuePath(folder, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, lpSubKey, lpValueName, REG_RESULT_TYPE.User, true);
                    // _CurrentPath and _KeyCount run once per value that reaches this block, so
                    // the count grows by values, not by keys.
                    this._CurrentPath(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2064819938 << 2 ^ 330695148), lpSubKey);
                    this._KeyCount();
                  }
                }
                else
                {
                  this._oProcessAsyncBackgroundWorker.CancelAsync();
                  // return from the inner loop ends the whole scan at once, and the finally block
                  // still runs.
                  return;
                }
              }
            }
          }
          else
          {
            this._oProcessAsyncBackgroundWorker.CancelAsync();
            // break on the outer loop has the same effect as the inner return, because nothing
            // follows the loop.
            break;
          }
        }
      }
      catch (Exception ex)
      {
        // Exceptions are logged and not rethrown, so a failure stops the remaining keys without
        // reaching the caller.
        GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1447196141 ^ 1447385043), ex);
      }
      finally
      {
        // Runs after completion, cancellation or an exception inside the try. It does not run when
        // _LabelChange throws above.
        MemoryManagement.FlushMemory();
      }
    }
  }
}
