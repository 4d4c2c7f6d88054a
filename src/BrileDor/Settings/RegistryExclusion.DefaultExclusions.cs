/*
 * Builds the built-in list of registry exclusions for RegistryExclusion. A private method creates
 * a fresh list and appends a fixed set of key paths under HKEY_CLASSES_ROOT. It then appends each
 * string returned by AllExclusionClsid under the same hive. Every item is tagged
 * eExclusionType.KeyExact and holds its path relative to the hive root. A final pass trims and
 * lowercases every path, so all items leave in one normalized form whatever their source. Apart
 * from calling AllExclusionClsid, the method touches no other member and hands back the list it
 * built.
 */
using System;
using System.Collections.Generic;
using BrileDor.Base;

namespace BrileDor.Settings
{
    public partial class RegistryExclusion
    {
        /// <summary>
        /// Returns a newly built list on every call, so the caller owns it and can add, remove or
        /// edit items without changing what the next call returns. The order is the literal entries
        /// in the order of their Add calls, followed by the AllExclusionClsid entries. Nothing here
        /// sorts, filters or deduplicates the list.
        /// </summary>
        private List<ExclusionItem> DefaultExclusions()
        {
            // Local list that gathers the items. It is not stored in a field and is only handed
            // back through the return.
            var _DefaultExclusions = new List<ExclusionItem>();

            // Each literal entry has the same shape: the hive is fixed to HKEY_CLASSES_ROOT, the
            // path is a verbatim string so backslashes stay single, and the type is KeyExact. The
            // ToLower here is repeated by the pass at the end, so a new line added without it
            // still ends up lowercase.
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Local Settings\Software\Microsoft\Windows\CurrentVersion\TrayNotify".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Direct3D\MostRecentApplication".ToLower(), ExclusionType = eExclusionType.KeyExact });
            // Only the hive, the path and the exclusion type are set through the object
            // initializer. Any other member of ExclusionItem keeps whatever default its own
            // declaration gives it.
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Multimedia\Audio Compression Manager\MRU".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Multimedia\Audio Compression Manager\Priority v4.00".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\OLE\AppCompatCache".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Wnsock".ToLower(), ExclusionType = eExclusionType.KeyExact });
            // This path and the one after it start at a child of the hive root rather than under a
            // Software key. The hive is set separately, so each string holds only the part below
            // the root, however deep it begins.
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Microsoft\Windows\CurrentVersion\Preview Handlers".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Microsoft\Windows\CurrentVersion\Thumbnail Handlers".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\MediaPlayer\Player\RecentFileList".ToLower(), ExclusionType = eExclusionType.KeyExact });
            // This path and the next one repeat strings added a few lines above. Add performs no
            // lookup, so the list holds both copies and its count includes them.
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Microsoft\Windows\CurrentVersion\Thumbnail Handlers".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\MediaPlayer\Player\RecentFileList".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\RunMRU".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\TrayNotify".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\RealVNC\WinVNC4".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Applets\Regedit".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\HealthPageLink".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Settings\ResumeData".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer\RestrictRun".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\Feedplat".ToLower(), ExclusionType = eExclusionType.KeyExact });
            // The Extensible Cache subkeys are listed one by one under their full names. Each item
            // carries just the one name it spells out, so a sibling subkey with any other name
            // gets no item from this list.
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\MSHist012022052720220528".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\MSHist012022080220220803".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\MSHist012022080220220807".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\{8E3A7E57-27E2-11EC-83FE-F4E3FB599382}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\{9AD78E66-3F27-11EC-83FE-F4E3FB599382}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\MSHist012022080420220805".ToLower(), ExclusionType = eExclusionType.KeyExact });
            // From here, the ResumeData, RestrictRun and Extensible Cache paths already added
            // above are added again. As with the earlier repeats, each Add appends a second item
            // with an identical hive, path and type.
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Settings\ResumeData".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer\RestrictRun".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\MSHist012022052720220528".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\MSHist012022080220220803".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\MSHist012022080220220807".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\MSHist012022080420220805".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\{8E3A7E57-27E2-11EC-83FE-F4E3FB599382}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Cache\Extensible Cache\{9AD78E66-3F27-11EC-83FE-F4E3FB599382}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            // The Component Categories entries come in two forms: most end in an Enum child, while
            // some stop at the GUID key itself. The two forms are different strings, so an item
            // written for one form does not name the other.
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{00021492-0000-0000-C000-000000000042}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{00021493-0000-0000-C000-000000000042}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{00021494-0000-0000-C000-000000000042}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{09AB68F0-E81E-11CF-8D02-00AA0060321F}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{59099400-57FF-11CE-BD94-0020AF85B590}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{58E06280-2C46-11D2-8EE3-0000F87A37ED}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{63D99835-1348-4807-A9BC-28F586DAB6B5}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{70F8D530-E61C-11CF-A8A4-00609738DE06}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{80F3F450-8A8B-11CF-AB41-00AA006332F8}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{684EBB84-905F-11D0-B3C4-00A02422302F}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{87A531E4-F4C0-11CF-A576-00A0C90AB05B}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{87A531E5-F4C0-11CF-A576-00A0C90AB05B}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{989D3F50-3D99-11D2-8EE3-0000F87A3388}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{CB7CB8F2-046E-11D3-A313-00104BCB4AD8}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{CB7CB8F3-046E-11D3-A313-00104BCB4AD8}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{CB7CB8F4-046E-11D3-A313-00104BCB4AD8}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{CB7CB8F5-046E-11D3-A313-00104BCB4AD8}".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{CB7CB8F6-046E-11D3-A313-00104BCB4AD8}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{CB7CB8F7-046E-11D3-A313-00104BCB4AD8}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{E84F2850-8FF2-11CF-ACA1-524153480001}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{E931BC4B-8DA0-11CF-AC07-0080C7829024}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{E931BC4D-8DA0-11CF-AC07-0080C7829024}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{E931BC50-8DA0-11CF-AC07-0080C7829024}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{E931BC55-8DA0-11CF-AC07-0080C7829024}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{E931BC56-8DA0-11CF-AC07-0080C7829024}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\{E931BC5F-8DA0-11CF-AC07-0080C7829024}\Enum".ToLower(), ExclusionType = eExclusionType.KeyExact });
            // Appends each string from AllExclusionClsid as a new item with the same hive and the
            // KeyExact type. These strings are not trimmed or lowercased at this point; the next
            // step handles that for them. The items land after all the literal ones, in the order
            // AllExclusionClsid yields them.
            AllExclusionClsid().ForEach(p => _DefaultExclusions.Add(new ExclusionItem { RegHive = cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT, RegKey = p, ExclusionType = eExclusionType.KeyExact }));
            // Normalizes every item in place, including the literal ones and those from
            // AllExclusionClsid. Leading and trailing whitespace is removed, and the text is
            // lowercased using the current culture's rules. For example, " Foo\Bar " becomes
            // "foo\bar". Inner spaces, such as the one in "Preview Handlers", are left as they
            // are. A null RegKey reaching this step would throw, because Trim is called on it
            // directly with no check. The pass must run after the last Add so that every item
            // passes through it.
            _DefaultExclusions.ForEach(p => p.RegKey = p.RegKey.Trim().ToLower());
            // The caller receives the same list instance that was filled and normalized above; no
            // copy is made before it is returned.
            return _DefaultExclusions;
        }
    }
}
