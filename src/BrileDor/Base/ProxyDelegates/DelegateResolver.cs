/*
 * Fills the public static fields of one type with delegates to methods resolved from metadata
 * tokens.
 */
using System;
using System.Reflection;
namespace BrileDor.Base.ProxyDelegates
{
    /// <summary>
    /// Resolves methods that overriden by helpers
    /// </summary>
    class DelegateResolver
    {
        internal static Module ManifestModule = typeof(BrileDor.Base.ProxyDelegates.DelegateResolver).Assembly.ManifestModule;
        internal delegate void ObjectHandler(object o);
        internal static void InitializeDelegates(int typemdt)
        {
            // 0x02000000 selects the TypeDef table, so typemdt is a row there.
            var type = ManifestModule.ResolveType(0x02000000 + typemdt);
            foreach (var fi in type.GetFields())
            {
                // Field tokens carry table byte 0x04, so adding 0x06000000 yields a MemberRef
                // (0x0A) token with the field's row number.
                var mi = (MethodInfo)ManifestModule.ResolveMethod(fi.MetadataToken + 0x06000000);
                fi.SetValue(null, System.Delegate.CreateDelegate(type, mi));
            }
        }
    }

}
