/*
 * Holds fixed lookup tables for filtering HTML. The tables are: permitted tag names, permitted
 * attribute names, two further groups of tag names, a group of names matched without regard to
 * case, ten per-tag attribute lists, and a table mapping entity names to single characters. The
 * static constructor fills every table once through the Init methods, which get each string from
 * UMPiTFmHVBI; after that the tables are only read. Callers query them through the internal Is...
 * methods and GetEntityChar, which answer by exact membership tests. Only IsEmptyTag and
 * IsLowerCaseName lower their input first.
 */
using System;
using System.Collections;

namespace Gdata_Desktop_Scanner
{
	/// <summary>
	/// All state lives in private static fields. They are assigned in the static constructor and
	/// never reassigned anywhere in this class, so once the type is initialized every caller shares
	/// the same tables. Lookups in the ArrayList fields are linear scans using Object.Equals, so
	/// their cost grows with list length. The entity Hashtable is hashed, so its lookups stay
	/// roughly constant in cost however many entries it holds.
	/// </summary>
	internal class HtmlWhitelist
	{
		/// <summary>
		/// Runs once, before the first access to any static member, and the runtime makes other
		/// threads wait until it has finished. If any Init step throws, for instance because
		/// UMPiTFmHVBI fails, the type is left unusable: every later call into HtmlWhitelist throws
		/// TypeInitializationException instead of working with half-filled tables.
		/// </summary>
		static HtmlWhitelist()
		{
			// Each Init method creates and fills only its own fields and reads none of the others,
			// so the order of these seven calls does not change the result. What matters is that
			// all of them run here. The query methods dereference the fields directly and would
			// throw NullReferenceException on any field left null.
			HtmlWhitelist.InitAllowedTags();
			HtmlWhitelist.InitAllowedAttributes();
			HtmlWhitelist.InitSecondaryTags();
			HtmlWhitelist.InitEmptyTags();
			HtmlWhitelist.InitLowerCaseNames();
			// Fills all ten attributeSet fields in one call. IsAllowedAttributeForTag touches only
			// the list for the matching tag, but it assumes every list exists.
			HtmlWhitelist.InitTagAttributes();
			// The entity table is filled last. IsEntity and GetEntityChar are its only readers in
			// this class.
			HtmlWhitelist.InitEntities();
		}

		/// <summary>
		/// Lowers the name with ToLower, which follows the current thread culture, then scans
		/// emptyTags. Input in any letter case therefore matches a lower-case entry, while an entry
		/// containing upper-case letters could never match. A null name throws
		/// NullReferenceException at the ToLower call rather than returning false.
		/// </summary>
		internal static bool IsEmptyTag(string b)
		{
			return HtmlWhitelist.emptyTags.Contains(b.ToLower());
		}

		/// <summary>
		/// Exact, case-sensitive membership test against the 33 entries added by
		/// InitAllowedAttributes. The input is not lowered, so callers must bring the name into the
		/// expected case before asking. A null argument does not throw: ArrayList.Contains then
		/// searches for a null element. This method is also the second gate for the first three
		/// tags in IsAllowedAttributeForTag and the whole answer for the fifth tag there.
		/// </summary>
		internal static bool IsAllowedAttribute(string b)
		{
			return HtmlWhitelist.allowedAttributes.Contains(b);
		}

		/// <summary>
		/// Exact, case-sensitive linear scan over the 29 entries added by InitAllowedTags. Unlike
		/// IsEmptyTag, it does not lower its argument, so the same tag name can be accepted by one
		/// method and rejected by the other depending on its letter case. Callers that want uniform
		/// behaviour must lower names themselves before calling.
		/// </summary>
		internal static bool IsAllowedTag(string b)
		{
			return HtmlWhitelist.allowedTags.Contains(b);
		}

		/// <summary>
		/// Exact, case-sensitive scan over the 18 entries added by InitSecondaryTags. No lowering
		/// is applied, and a null argument returns false unless the list holds a null element.
		/// </summary>
		internal static bool IsSecondaryTag(string b)
		{
			return HtmlWhitelist.secondaryTags.Contains(b);
		}

		/// <summary>
		/// Like IsEmptyTag, this lowers the argument with the current culture's rules before
		/// scanning the 14 entries of lowerCaseNames. Only lower-case entries can ever match, and a
		/// null argument throws NullReferenceException from ToLower.
		/// </summary>
		internal static bool IsLowerCaseName(string b)
		{
			return HtmlWhitelist.lowerCaseNames.Contains(b.ToLower());
		}

		/// <summary>
		/// Chooses the attribute rule for a tag by comparing it, with string equality, against
		/// eleven strings from UMPiTFmHVBI in turn; the first match decides, and an unmatched tag
		/// gets false. The first three tags need the attribute in both their own list and
		/// allowedAttributes. The fifth tag accepts whatever IsAllowedAttribute accepts. The
		/// remaining seven consult only their own list. The comparison strings are produced again
		/// on every call, so one lookup can invoke UMPiTFmHVBI up to eleven times.
		/// </summary>
		internal static bool IsAllowedAttributeForTag(string tag, string attribute)
		{
			// Neither tag nor attribute is lowered here. A tag spelled in a different case from
			// the string produced for a branch falls through every comparison to the final false.
			if (tag == JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(71668496 ^ 1421187247 ^ 1357911411))
			{
				// Two-gate check. An attribute that is in attributeSet1 but not in
				// allowedAttributes reaches IsAllowedAttribute, gets false and is refused. An
				// attribute absent from attributeSet1 is refused by the return below without the
				// global list being consulted.
				if (HtmlWhitelist.attributeSet1.Contains(attribute))
				{
					return HtmlWhitelist.IsAllowedAttribute(attribute);
				}
				return false;
			}
			if (tag == JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(1665894117)) ^ -1665898501))
			{
				// Same two-gate rule as the first branch, using the two entries of attributeSet2
				// as this tag's list. Both lists must contain the attribute for true.
				if (HtmlWhitelist.attributeSet2.Contains(attribute))
				{
					return HtmlWhitelist.IsAllowedAttribute(attribute);
				}
				return false;
			}
			if (tag == JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-916910999 ^ -916909439))
			{
				// Same two-gate rule again, with the two entries of attributeSet3. Adding a name
				// here has no effect unless allowedAttributes holds it too.
				if (HtmlWhitelist.attributeSet3.Contains(attribute))
				{
					return HtmlWhitelist.IsAllowedAttribute(attribute);
				}
				return false;
			}
			if (tag == JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-517851197)) ^ 517854925))
			{
				// Only the single entry of attributeSet4 passes for this tag. allowedAttributes is
				// not consulted, so that entry is accepted even if the global list lacks it.
				return HtmlWhitelist.attributeSet4.Contains(attribute);
			}
			if (tag == JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1288523052 ^ -1288524756))
			{
				// This tag has no list of its own. The answer is exactly IsAllowedAttribute's, so
				// every globally permitted attribute is allowed on it, and changes to
				// allowedAttributes widen or narrow this tag as well.
				return HtmlWhitelist.IsAllowedAttribute(attribute);
			}
			if (tag == JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1554250450 ^ -814536462 ^ -1815032610))
			{
				// The three entries of attributeSet5 alone decide for this tag; the global list
				// plays no part.
				return HtmlWhitelist.attributeSet5.Contains(attribute);
			}
			// The unchecked sum 1556276151 + 1841624845 = 3397900996 exceeds int's maximum of
			// 2147483647, so it wraps to 3397900996 − 4294967296 = −897066300 before the xor.
			// Without unchecked, an overflowing constant expression like this is a compile-time
			// error in C#. For this tag, the two entries of attributeSet7 alone decide.
			if (tag == JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1556276151 + 1841624845) ^ -897071672))
			{
				return HtmlWhitelist.attributeSet7.Contains(attribute);
			}
			// The shift binds tighter than ^, so the left operand is shifted first and the result
			// is then xored. A left shift on int drops bits pushed past bit 31, so a negative
			// operand can yield either sign. The two entries of attributeSet8 decide for this tag.
			if (tag == JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-643000487 << 6 ^ 1797638490))
			{
				return HtmlWhitelist.attributeSet8.Contains(attribute);
			}
			// The sum −1445661116 + −1855670237 = −3301331353 is below int's minimum and wraps to
			// 993635943 before the xor. The four entries of attributeSet10 decide for this tag.
			if (tag == JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1445661116 + -1855670237) ^ 993636687))
			{
				return HtmlWhitelist.attributeSet10.Contains(attribute);
			}
			if (tag == JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(988579493 << 4 ^ -1362594464))
			{
				// The six entries of attributeSet6 alone decide for this tag, with no check
				// against allowedAttributes.
				return HtmlWhitelist.attributeSet6.Contains(attribute);
			}
			// ~x equals −x − 1 for int, so ~-631119090 is 631119089 before the xor. A match here
			// hands the decision to the six entries of attributeSet9.
			if (tag == JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-631119090 ^ 631112649))
			{
				return HtmlWhitelist.attributeSet9.Contains(attribute);
			}
			// A tag that matched none of the eleven strings gets no attributes at all, even if
			// IsAllowedTag or IsSecondaryTag accept it.
			return false;
		}

		/// <summary>
		/// Hashed, case-sensitive key test on the entity table. The argument must equal a stored
		/// key exactly, with no extra characters around it. A null argument throws
		/// ArgumentNullException from Hashtable.Contains rather than returning false.
		/// </summary>
		internal static bool IsEntity(string b)
		{
			return HtmlWhitelist.entities.Contains(b);
		}

		/// <summary>
		/// Returns the character stored for the name, or '\0' when the name is absent. The Contains
		/// check comes before the indexer because the indexer returns null for a missing key, and
		/// unboxing that null to char would throw NullReferenceException. The price is two hash
		/// lookups per successful call.
		/// </summary>
		internal static char GetEntityChar(string b)
		{
			if (HtmlWhitelist.entities.Contains(b))
			{
				// The values were stored as boxed char, so this cast unboxes them. A value of any
				// other type stored under a key would make the cast throw InvalidCastException.
				return (char)HtmlWhitelist.entities[b];
			}
			// For a name that was never added, Contains is false and the caller gets U+0000. None
			// of the 248 stored values is '\0', so this result reliably means the name is not in
			// the table.
			return '\0';
		}

		/// <summary>
		/// Builds allowedTags from scratch with 29 Add calls, each adding what UMPiTFmHVBI returns
		/// for its integer argument. ArrayList accepts duplicates, and IsAllowedTag only tests
		/// presence, so a repeated entry would not change any answer, only lengthen each scan.
		/// Entries keep whatever case they are returned in, and that is what IsAllowedTag compares
		/// against exactly.
		/// </summary>
		private static void InitAllowedTags()
		{
			HtmlWhitelist.allowedTags = new System.Collections.ArrayList();
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-526936033 ^ -526940321));
			// The shift binds tighter than ^, so -873524237 is shifted left by 5 first and the xor
			// is applied afterwards. The bits pushed past bit 31 are discarded.
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-873524237 << 5 ^ 2111988006));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1739264521 << 6 ^ 356213394));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(47071511 ^ 47079027));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1909236742 << 6 ^ 1932074742));
			// Here the sum is 255124388 − 436154309 = −181029921, which stays inside int's range,
			// so unchecked changes nothing. It only matters on lines where a sum or difference
			// overflows.
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(255124388 + -436154309) ^ -181031773));
			// −2080475736 − 1181854556 = −3262330292 is below int's minimum, so unchecked wraps it
			// to 1032636994 before the xor.
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-2080475736 - 1181854556) ^ 1032639946));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(286724021 ^ 286724133));
			// >> on a positive int shifts in zeros, so 266771510 >> 3 is 266771510 / 8 rounded
			// down, giving 33346438, which is then xored.
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(266771510 >> 3 ^ 33344550));
			// For int, ~x equals −x − 1, so ~-468235603 is 468235602 before the xor with the right
			// operand.
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-468235603 ^ 468232958));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1991749168 ^ -1991750042));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(2095572171 - -104274350) ^ -2095127207));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2141541062 ^ 2141540710));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(47071511 ^ 47079127));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~841016856 ^ -841021919));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1622081683 ^ -1622089539));
			// unchecked(-(-629033753)) is simply 629033753. Negation overflows only for
			// int.MinValue, so unchecked has no effect here.
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-629033753)) ^ 629036227));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2141541062 ^ 2141539630));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-661224138)) ^ 661218610));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2134982241 ^ 2134974879));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1207399396 ^ -1207391208));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1681861111 >> 5 ^ 52552651));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1532754569 << 6 ^ 687963600));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1838746956 ^ 1838755152));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(391602692 ^ 391594536));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1548248760 ^ 1548253790));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(910230668 ^ 1203318852 ^ 1912083700));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1697895540 ^ -1697903670));
			HtmlWhitelist.allowedTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(217089762 ^ -1296626500 ^ -1102599662));
		}

		/// <summary>
		/// Builds allowedAttributes with 33 Add calls. This list answers IsAllowedAttribute
		/// directly, gates the first three tag branches of IsAllowedAttributeForTag and fully
		/// decides the fifth. Adding or removing an entry here therefore changes permissions for
		/// several tags at once, not just for one.
		/// </summary>
		private static void InitAllowedAttributes()
		{
			HtmlWhitelist.allowedAttributes = new System.Collections.ArrayList();
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1825059993 ^ 1825051855));
			// >> on a negative int is arithmetic and keeps the sign, rounding toward negative
			// infinity. −1278280065 >> 3 is therefore floor(−159785008.125) = −159785009, not
			// −159785008 as truncating division would give.
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1278280065 >> 3 ^ -159776863));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2119296919 ^ 2119288813));
			// 2095572171 − −104274350 = 2199846521 exceeds int's maximum, so unchecked wraps it to
			// 2199846521 − 4294967296 = −2095120775 before the xor.
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(2095572171 - -104274350) ^ -2095127863));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1608681664 ^ -1608689716));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-916910999 ^ -916909431));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1992668061 ^ -1992659717));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1517665744 ^ 1517657458));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1058543066 ^ 1058551158));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-952702796)) ^ 952699300));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2134982241 ^ 2134974165));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1229978804 ^ 1229970548));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2134982241 ^ 2134974121));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-949269468 ^ -949261068));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(629690385 ^ 629698761));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1323103742 + 1308493593) ^ -14601733));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1372644214 ^ -1372636062));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-661224138)) ^ 661215802));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1536248324 ^ -1536251124));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1436263669 << 4 ^ 1505384260));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1690646890 ^ 1690638742));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(805256171 + 1958174222) ^ -1531541759));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1445661116 + -1855670237) ^ 993628003));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1452895093 << 1 ^ -1389168668));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1733321934 ^ 1733327408));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(418358953)) ^ -418363801));
			// 968504018 >> 4 is 968504018 / 16 rounded down, giving 60531501, which is then xored.
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(968504018 >> 4 ^ 60523057));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-916910999 ^ -916909211));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1316032697 + -1992764043) ^ 986176388));
			// Passes the same argument as the first entry of attributeSet10, so both lists receive
			// whatever UMPiTFmHVBI returns for that value.
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1692958995 << 3 ^ -658773902));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1770885047 << 5 ^ 833743304));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1635130803 ^ 1635138691));
			HtmlWhitelist.allowedAttributes.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1292061943 ^ 1292070351));
		}

		/// <summary>
		/// Builds emptyTags with 13 Add calls. IsEmptyTag lowers its input before scanning, so only
		/// entries whose string is entirely lower case can ever match. An entry with a capital
		/// letter would sit in the list without effect.
		/// </summary>
		private static void InitEmptyTags()
		{
			HtmlWhitelist.emptyTags = new System.Collections.ArrayList();
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1748563058 ^ -1748555058));
			// 1002634792 − 153244640 = 849390152 stays inside int's range, so unchecked has no
			// effect on this argument.
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1002634792 - 153244640) ^ 849382148));
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2119296919 ^ 2119288527));
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1292061943 ^ 1292070299));
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1554250450 ^ -814536462 ^ -1815022764));
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1690646890 ^ 1690638356));
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1058543066 ^ 1058550870));
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1111646107 ^ 1111653903));
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1598144312 ^ 1598135974));
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1946981726 ^ -1946989810));
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(255124388 + -436154309) ^ -181031473));
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(988579493 << 4 ^ -1362605074));
			HtmlWhitelist.emptyTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1445661116 + -1855670237) ^ 993628077));
		}

		/// <summary>
		/// Builds secondaryTags with 18 Add calls. Its only reader is IsSecondaryTag, which matches
		/// exactly and without lowering.
		/// </summary>
		private static void InitSecondaryTags()
		{
			HtmlWhitelist.secondaryTags = new System.Collections.ArrayList();
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-952702796)) ^ 952710804));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1022260287 ^ -1022252403));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(47071511 ^ 47079503));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(266771510 >> 3 ^ 33344842));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1111646107 ^ 1111654003));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1447196141 ^ 1447187473));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(792234559 ^ 792242223));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1598144312 ^ 1598135588));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1292061943 ^ 1292070619));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1622081683 ^ -1622090405));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(899669098 ^ 899677728));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(988579493 << 4 ^ -1362606066));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1521004816 ^ 1520997246));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-2080475736 - 1181854556) ^ 1032644814));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1353977678 << 4 ^ 188798578));
			// −332269865 + 1479196458 = 1146926593, well inside int's range, so this unchecked
			// wrapper changes nothing.
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-332269865 + 1479196458) ^ 1146918051));
			// ~2040938231 is −2040938232, since ~x equals −x − 1; that value is then xored with
			// the negative right operand.
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~2040938231 ^ -2040937852));
			HtmlWhitelist.secondaryTags.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-646849268 - -1354530150) ^ 707688640));
		}

		/// <summary>
		/// Builds lowerCaseNames with 14 Add calls. IsLowerCaseName lowers its argument before
		/// scanning, so only lower-case entries here can match.
		/// </summary>
		private static void InitLowerCaseNames()
		{
			HtmlWhitelist.lowerCaseNames = new System.Collections.ArrayList();
			// 1566178740 >> 5 is 1566178740 / 32 rounded down, giving 48943085, before the xor.
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1566178740 >> 5 ^ 48951171));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-471516550 ^ -471522122));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1692958995 << 3 ^ -658773624));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(633201251 ^ 633207947));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1111646107 ^ 1111653771));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1521004816 ^ 1520996832));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1681861111 >> 5 ^ 52553663));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(266771510 >> 3 ^ 33344894));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(1665894117)) ^ -1665898523));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1598144312 ^ 1598136328));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2134982241 ^ 2134974829));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1162681528 ^ 1162675106));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-345657051 + -1531429836) ^ -1877085599));
			HtmlWhitelist.lowerCaseNames.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1433142554 ^ 1433147954));
		}

		/// <summary>
		/// Creates the ten per-tag lists in the order 1, 2, 3, 4, 5, 10, 6, 9, 8, 7, holding 5, 2,
		/// 2, 1, 3, 4, 6, 6, 2 and 2 entries respectively. The order is irrelevant because each
		/// list is independent and only IsAllowedAttributeForTag reads them. Lists 1 to 3 are
		/// checked together with allowedAttributes, so an entry there that the global list lacks is
		/// never accepted; entries in the other lists are accepted on their own.
		/// </summary>
		private static void InitTagAttributes()
		{
			// attributeSet1 serves the first tag tested in IsAllowedAttributeForTag and, at five
			// entries, is the largest of the three lists that need the global gate.
			HtmlWhitelist.attributeSet1 = new System.Collections.ArrayList();
			HtmlWhitelist.attributeSet1.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1162681528 ^ 1162674804));
			HtmlWhitelist.attributeSet1.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~841016856 ^ -841021745));
			HtmlWhitelist.attributeSet1.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-332269865 + 1479196458) ^ 1146923291));
			HtmlWhitelist.attributeSet1.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1909236742 << 6 ^ 1932074636));
			HtmlWhitelist.attributeSet1.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1250652141 - 396793629) ^ 853853742));
			HtmlWhitelist.attributeSet2 = new System.Collections.ArrayList();
			HtmlWhitelist.attributeSet2.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1532754569 << 6 ^ 687948576));
			HtmlWhitelist.attributeSet2.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-284480884 ^ 424395189 ^ -163514927));
			HtmlWhitelist.attributeSet3 = new System.Collections.ArrayList();
			HtmlWhitelist.attributeSet3.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1825059993 ^ 1825057401));
			HtmlWhitelist.attributeSet3.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(90328254 - -89201855) ^ 179533717));
			// attributeSet4 gets a single entry, which makes that entry the only attribute its tag
			// can carry.
			HtmlWhitelist.attributeSet4 = new System.Collections.ArrayList();
			HtmlWhitelist.attributeSet4.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-99556602 ^ 99549705));
			HtmlWhitelist.attributeSet5 = new System.Collections.ArrayList();
			HtmlWhitelist.attributeSet5.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1825059993 ^ 1825057383));
			HtmlWhitelist.attributeSet5.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1250652141 - 396793629) ^ 853854154));
			HtmlWhitelist.attributeSet5.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1748563058 ^ -1748560766));
			// Although numbered last, attributeSet10 is built here; the numbering does not follow
			// the order of the branches in IsAllowedAttributeForTag either.
			HtmlWhitelist.attributeSet10 = new System.Collections.ArrayList();
			HtmlWhitelist.attributeSet10.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1692958995 << 3 ^ -658773902));
			HtmlWhitelist.attributeSet10.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1323103742 + 1308493593) ^ -14610921));
			HtmlWhitelist.attributeSet10.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1288523052 ^ -1288524758));
			HtmlWhitelist.attributeSet10.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1154772287 ^ -1154773527));
			HtmlWhitelist.attributeSet6 = new System.Collections.ArrayList();
			HtmlWhitelist.attributeSet6.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1099744582 >> 5 ^ 34371866));
			// A three-way xor evaluates left to right, but xor is associative and commutative, so
			// any grouping of the three operands gives the same argument.
			HtmlWhitelist.attributeSet6.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-656057135 ^ 1919794388 ^ -1433862339));
			HtmlWhitelist.attributeSet6.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1608681664 ^ -1608685464));
			HtmlWhitelist.attributeSet6.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1069239904 ^ 1600418238 ^ 1625235744));
			HtmlWhitelist.attributeSet6.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1566178740 >> 5 ^ 48943329));
			HtmlWhitelist.attributeSet6.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1521004816 ^ 1521004042));
			HtmlWhitelist.attributeSet9 = new System.Collections.ArrayList();
			HtmlWhitelist.attributeSet9.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-564830737 ^ -564837665));
			// 479763941 − −1221673315 = 1701437256, still below int's maximum, so unchecked does
			// not alter this argument.
			HtmlWhitelist.attributeSet9.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(479763941 - -1221673315) ^ 1701429360));
			HtmlWhitelist.attributeSet9.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1869263565 ^ -1450937562 ^ 957423933));
			HtmlWhitelist.attributeSet9.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(858722969 ^ 858721383));
			HtmlWhitelist.attributeSet9.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1946981726 ^ -1946978898));
			HtmlWhitelist.attributeSet9.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1056470614 ^ 1056467276));
			HtmlWhitelist.attributeSet8 = new System.Collections.ArrayList();
			HtmlWhitelist.attributeSet8.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1445661116 + -1855670237) ^ 993636505));
			HtmlWhitelist.attributeSet8.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(266771510 >> 3 ^ 33344650));
			// attributeSet7 is built last, with two entries, and is read only by the branch that
			// tests the seventh tag.
			HtmlWhitelist.attributeSet7 = new System.Collections.ArrayList();
			HtmlWhitelist.attributeSet7.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1690646890 ^ 1690642324));
			HtmlWhitelist.attributeSet7.Add(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~2092526299 ^ -2092529090));
		}

		/// <summary>
		/// Fills a Hashtable with 248 indexer assignments from name to char. The indexer overwrites
		/// on a repeated key instead of throwing, so if two lines produced the same key the later
		/// one would win silently. Keys use the default comparer, so lookups are case-sensitive.
		/// Values are single UTF-16 code units, so only characters that fit in one char can be
		/// stored.
		/// </summary>
		private static void InitEntities()
		{
			HtmlWhitelist.entities = new Hashtable();
			// Each char literal is boxed into the table's object slot; GetEntityChar unboxes it
			// again. Pairs differing only in case, such as 'Á' and 'á', need separate keys because
			// lookup is case-sensitive.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(418424767)) ^ -418415999)] = 'Á';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1748563058 ^ -1748555426)] = 'á';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1988698024 ^ 1988705608)] = 'Â';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1635130803 ^ 1635139421)] = 'â';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-656057135 ^ 1919794388 ^ -1433877767)] = '´';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-916532281 + 1211006916) ^ 294482049)] = 'Æ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1788059057 ^ -1788067497)] = 'æ';
			// −1068578439 >> 2 is floor(−267144609.75) = −267144610, because the arithmetic shift
			// rounds toward negative infinity. That value is then xored.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1068578439 >> 2 ^ -267153032)] = 'À';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-952702796)) ^ 952710266)] = 'à';
			// Same shifted left operand as the line above, but a different right operand, so
			// UMPiTFmHVBI receives a different argument.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1068578439 >> 2 ^ -267153128)] = 'ℵ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1598144312 ^ 1598135392)] = 'Α';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1681861111 >> 5 ^ 52550185)] = 'α';
			// '&' is one of the values, together with '<', '>' and '"' further down. Text expanded
			// through GetEntityChar can therefore contain characters with markup meaning again.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1445661116 + -1855670237) ^ 993627411)] = '&';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1733321934 ^ 1733314480)] = '∧';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1080861415 ^ 1080852847)] = '∠';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1988698024 ^ 1988705338)] = 'Å';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(844041626 ^ 844049978)] = 'å';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-564830737 ^ -564822463)] = '≈';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1532754569 << 6 ^ 687963772)] = 'Ã';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~409938977 ^ -409931758)] = 'ã';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(2091185427 - 1245675710) ^ 845502345)] = 'Ä';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-629033753)) ^ 629041393)] = 'ä';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-284480884 ^ 424395189 ^ -163526451)] = '„';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1452895093 << 1 ^ -1389169944)] = 'Β';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(2091185427 - 1245675710) ^ 845500507)] = 'β';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(2095572171 - -104274350) ^ -2095130013)] = '¦';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1640961154 ^ 1640968360)] = '•';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1731807342 ^ -1731816540)] = '∩';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(20033430 ^ 20024278)] = 'Ç';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1988698024 ^ 1988705272)] = 'ç';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(1665894117)) ^ -1665901189)] = '¢';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(20033430 ^ 20024314)] = 'Χ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1452895093 << 1 ^ -1389170020)] = 'χ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(527458904 + 585039250) ^ 1112505194)] = 'ˆ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-284480884 ^ 424395189 ^ -163524683)] = '♣';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1521004816 ^ 1520997770)] = '≅';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1080861415 ^ 1080854081)] = '©';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1554250450 ^ -814536462 ^ -1815021934)] = '↵';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-471516550 ^ -471523654)] = '∪';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1788059057 ^ -1788066171)] = '¤';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1056470614 ^ 1056461452)] = '†';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(259046685 ^ 259037687)] = '‡';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-656057135 ^ 1919794388 ^ -1433877249)] = '↓';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1687163335 ^ 1687172289)] = '⇓';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-468235603 ^ 468226112)] = '°';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1292061943 ^ 1292069355)] = 'Δ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1372644214 ^ -1372636768)] = 'δ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(2095572171 - -104274350) ^ -2095129791)] = '♦';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-348419418 ^ -348409888)] = '÷';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(633201251 ^ 633194293)] = 'É';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1154772287 ^ -1154762841)] = 'é';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(71668496 ^ 1421187247 ^ 1357917897)] = 'Ê';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1558230905 << 3 ^ -419062196)] = 'ê';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1099744582 >> 5 ^ 34358200)] = 'È';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(858722969 ^ 858732347)] = 'è';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1111687522 ^ 1111696592)] = '∅';
			// U+2003 and U+2002 are written as escapes because they are wide space characters that
			// would be invisible as literals. char.IsWhiteSpace reports true for both.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(418424767)) ^ -418415231)] = '\u2003';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1687163335 ^ 1687172107)] = '\u2002';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1965344832 ^ -1965354472)] = 'Ε';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-1178576254)) ^ 1178566804)] = 'ε';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1608681664 ^ -1608691012)] = '≡';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-873524237 << 5 ^ 2111985770)] = 'Η';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1635130803 ^ 1635138471)] = 'η';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(1665894117)) ^ -1665900795)] = 'Ð';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1991749168 ^ -1991739400)] = 'ð';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-643000487 << 6 ^ 1797648498)] = 'Ë';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1002634792 - 153244640) ^ 849382518)] = 'ë';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2115757375 ^ -2115748725)] = '€';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2064819938 << 2 ^ 330646062)] = '∃';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(71668496 ^ 1421187247 ^ 1357917659)] = 'ƒ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-327423474 << 4 ^ -943815024)] = '∀';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(626333697 ^ 626343553)] = '½';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1731807342 ^ -1731817214)] = '¼';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~2040938231 ^ -2040928344)] = '¾';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1788059057 ^ -1788066561)] = '⁄';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-471516550 ^ -471524156)] = 'Γ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-101268441 ^ -101260565)] = 'γ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-1490770128 ^ 1490779669)] = '≥';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1207399396 ^ -1207391490)] = '>';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-949269468 ^ -949261618)] = '↔';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-468235603 ^ 468226980)] = '⇔';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-916910999 ^ -916903061)] = '♥';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1991749168 ^ -1991739710)] = '…';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(2091185427 - 1245675710) ^ 845501303)] = 'Í';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-471516550 ^ -471524024)] = 'í';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(988579493 << 4 ^ -1362604782)] = 'Î';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1965344832 ^ -1965354864)] = 'î';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1212814193 ^ -1212822575)] = '¡';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2115757375 ^ -2115748435)] = 'Ì';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(479763941 - -1221673315) ^ 1701443636)] = 'ì';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1608681664 ^ -1608691508)] = 'ℑ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(367450201 ^ 367460291)] = '∞';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1724381386 >> 2 ^ -431085979)] = '∫';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1724381386 >> 2 ^ -431085953)] = 'Ι';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1770885047 << 5 ^ 833737054)] = 'ι';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-1178576254)) ^ 1178567348)] = '¿';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-1866330524 ^ 1866323521)] = '∈';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1517665744 ^ 1517656630)] = 'Ï';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(792234559 ^ 792243661)] = 'ï';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-471516550 ^ -471523964)] = 'Κ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1770885047 << 5 ^ 833740524)] = 'κ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1099744582 >> 5 ^ 34360880)] = 'Λ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(259046685 ^ 259036471)] = 'λ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1250652141 - 396793629) ^ 853864682)] = '〈';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~841016856 ^ -841010783)] = '«';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-468235603 ^ 468229382)] = '←';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1278280065 >> 3 ^ -159778897)] = '⇐';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1447196141 ^ 1447189889)] = '⌈';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(805256171 + 1958174222) ^ -1531530877)] = '“';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1111646107 ^ 1111652115)] = '≤';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1988698024 ^ 1988704056)] = '⌊';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-797597089 ^ -797603073)] = '∗';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(627117515 - 1062562646) ^ -435451195)] = '◊';
			// U+200E is an invisible left-to-right mark, so the character this name yields
			// produces no visible glyph.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1250652141 - 396793629) ^ 853864554)] = '\u200E';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1445661116 + -1855670237) ^ 993625763)] = '‹';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(626333697 ^ 626340053)] = '‘';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-1866330524 ^ 1866324345)] = '<';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1965344832 ^ -1965351126)] = '¯';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1212814193 ^ -1212824455)] = '—';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-797597089 ^ -797602981)] = 'µ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(988579493 << 4 ^ -1362607294)] = '·';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1445661116 + -1855670237) ^ 993625925)] = '−';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1554250450 ^ -814536462 ^ -1815020784)] = 'Μ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1056470614 ^ 1056464750)] = 'μ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1353977678 << 4 ^ 188800416)] = '∇';
			// U+00A0 is the no-break space. char.IsWhiteSpace returns true for it, so code that
			// trims the expanded text may remove it.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-332269865 + 1479196458) ^ 1146920783)] = '\u00A0';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1249484982 - 676987713) ^ 572503087)] = '–';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(988579493 << 4 ^ -1362607304)] = '≠';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1521004816 ^ 1520998496)] = '∋';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1162681528 ^ 1162687936)] = '¬';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1992668061 ^ -1992661535)] = '∉';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1770885047 << 5 ^ 833740656)] = '⊄';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1748563058 ^ -1748557294)] = 'Ñ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1532754569 << 6 ^ 687961196)] = 'ñ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1069239904 ^ 1600418238 ^ 1625232994)] = 'Ν';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1452895093 << 1 ^ -1389166802)] = 'ν';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1838746956 ^ 1838752896)] = 'Ó';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(527458904 + 585039250) ^ 1112503862)] = 'ô';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2142556813 ^ 2142567271)] = 'Œ';
			// −1239071243 + −1590619217 = −2829690460 is below int's minimum, so unchecked wraps
			// it to 1465276836 before the xor.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1239071243 + -1590619217) ^ 1465282652)] = 'œ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1838746956 ^ 1838753610)] = 'Ò';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-916910999 ^ -916904321)] = 'ò';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2119296919 ^ 2119290289)] = '‾';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(20076156)) ^ -20085840)] = 'Ω';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-564830737 ^ -564824147)] = 'ω';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-468235603 ^ 468229890)] = 'Ο';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-468235603 ^ 468229936)] = 'ο';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-2080475736 - 1181854556) ^ 1032642616)] = '⊕';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1690646890 ^ 1690637288)] = '∨';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1866141210 ^ -1866146964)] = 'ª';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(217089762 ^ -1296626500 ^ -1102602040)] = 'º';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(47071511 ^ 47082421)] = 'Ø';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-1866330524 ^ 1866324777)] = 'ø';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2115757375 ^ -2115751933)] = 'Õ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1452895093 << 1 ^ -1389167560)] = 'õ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1056470614 ^ 1056464052)] = '⊗';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1099744582 >> 5 ^ 34360536)] = 'Ö';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2141541062 ^ 2141550648)] = 'ö';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-631119090 ^ 631126011)] = '¶';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1207399396 ^ -1207392502)] = '∂';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(479763941 - -1221673315) ^ 1701442666)] = '‰';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1558230905 << 3 ^ -419065606)] = '⊥';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-797597089 ^ -797603487)] = 'Φ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~1551738268 ^ -1551732437)] = 'φ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2119296919 ^ 2119290053)] = 'π';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(858722969 ^ 858732995)] = 'ϖ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1697895540 ^ -1697906456)] = '±';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1869263565 ^ -1450937562 ^ 957420897)] = '£';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1622081683 ^ -1622092561)] = '′';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-661224138)) ^ 661213530)] = '″';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-656057135 ^ 1919794388 ^ -1433875557)] = '∏';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-643000487 << 6 ^ 1797651946)] = '∝';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1692958995 << 3 ^ -658776866)] = 'Ψ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1068578439 >> 2 ^ -267150946)] = 'ψ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2142556813 ^ 2142566727)] = '"';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-952702796)) ^ 952712346)] = '√';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1946981726 ^ -1946992314)] = '〉';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1991749168 ^ -1991738848)] = '»';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1447196141 ^ 1447190035)] = '→';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1558230905 << 3 ^ -419063870)] = '⇒';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(1665894117)) ^ -1665903347)] = '⌉';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-1370993802)) ^ 1370986670)] = '”';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1739264521 << 6 ^ 356209138)] = 'ℜ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(626333697 ^ 626340927)] = '®';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-646849268 - -1354530150) ^ 707687994)] = '⌋';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~2040938231 ^ -2040926896)] = 'Ρ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-332269865 + 1479196458) ^ 1146919523)] = 'ρ';
			// U+200F is an invisible right-to-left mark, the counterpart of the U+200E value
			// above.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-990253926 ^ -990265098)] = '\u200F';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(2091185427 - 1245675710) ^ 845502499)] = '›';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-517851197)) ^ 517858491)] = '’';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2064819938 << 2 ^ 330647788)] = '‚';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-526936033 ^ -526928707)] = 'Š';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1058543066 ^ 1058552168)] = 'š';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1517665744 ^ 1517654290)] = '⋅';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1323103742 + 1308493593) ^ -14598699)] = '§';
			// U+00AD is the soft hyphen, which normally shows only where a line breaks, so the
			// character this name maps to is usually not displayed.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1891852647 ^ -1891847613)] = '\u00AD';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(71668496 ^ 1421187247 ^ 1357915995)] = 'Σ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-526936033 ^ -526928659)] = 'σ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-327423474 << 4 ^ -943813152)] = 'ς';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1452895093 << 1 ^ -1389167622)] = '∼';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1622081683 ^ -1622093193)] = '♠';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(988579493 << 4 ^ -1362594122)] = '⊂';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(-952702796)) ^ 952711782)] = '⊆';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-564830737 ^ -564825895)] = '∑';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2119296919 ^ 2119288747)] = '⊃';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1436263669 << 4 ^ 1505387024)] = '¹';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1069239904 ^ 1600418238 ^ 1625232018)] = '²';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1436263669 << 4 ^ 1505387016)] = '³';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1640961154 ^ 1640970726)] = '⊇';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1558230905 << 3 ^ -419064136)] = 'ß';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1278280065 >> 3 ^ -159780175)] = 'Τ';
			// −2065905046 >> 2 is floor(−516476261.5) = −516476262 before the xor; the arithmetic
			// shift again rounds down rather than toward zero.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2065905046 >> 2 ^ -516481262)] = 'τ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1162681528 ^ 1162686762)] = '∴';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1566178740 >> 5 ^ 48947791)] = 'Θ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-348419418 ^ -348412138)] = 'θ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1869263565 ^ -1450937562 ^ 957420459)] = 'ϑ';
			// U+2009 is a thin space, another whitespace value that is written as an escape.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1909236742 << 6 ^ 1932078162)] = '\u2009';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1154772287 ^ -1154760925)] = 'Þ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-643000487 << 6 ^ 1797651376)] = 'þ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(1665894117)) ^ -1665903387)] = '˜';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1549082414 ^ 1549087010)] = '×';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1748563058 ^ -1748556396)] = '™';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1556276151 + 1841624845) ^ -897059604)] = 'Ú';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1724381386 >> 2 ^ -431083531)] = 'ú';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1323103742 + 1308493593) ^ -14598317)] = '↑';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-(1665894117)) ^ -1665902769)] = '⇑';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-345657051 + -1531429836) ^ -1877097671)] = 'Û';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1841781625 ^ -1808092488 ^ -100808785)] = 'û';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2065905046 >> 2 ^ -516481818)] = 'Ù';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(217089762 ^ -1296626500 ^ -1102601006)] = 'ù';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1002634792 - 153244640) ^ 849380564)] = '¨';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1302670713 ^ 1302660063)] = 'ϒ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2142556813 ^ 2142567481)] = 'Υ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(627117515 - 1062562646) ^ -435450701)] = 'υ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1909236742 << 6 ^ 1932078936)] = 'Ü';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(71668496 ^ 1421187247 ^ 1357915483)] = 'ü';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-949269468 ^ -949263660)] = '℘';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2141541062 ^ 2141552070)] = 'Ξ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1739264521 << 6 ^ 356209352)] = 'ξ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1748563058 ^ -1748556642)] = 'Ý';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~1551738268 ^ -1551731389)] = 'ý';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-345657051 + -1531429836) ^ -1877097879)] = '¥';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1536248324 ^ -1536255290)] = 'Ÿ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1099744582 >> 5 ^ 34359660)] = 'ÿ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1697895540 ^ -1697905442)] = 'Ζ';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1154772287 ^ -1154761313)] = 'ζ';
			// U+200D and U+200C are the zero-width joiner and non-joiner. Unlike the space values,
			// char.IsWhiteSpace returns false for them, so trimming leaves them in place.
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(527458904 + 585039250) ^ 1112502400)] = '\u200D';
			HtmlWhitelist.entities[JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1111687522 ^ 1111698966)] = '\u200C';
		}

		/// <summary>
		/// Filled once by InitAllowedTags; read only by IsAllowedTag, with an exact-match test.
		/// </summary>
		private static System.Collections.ArrayList allowedTags;

		/// <summary>
		/// Filled by InitAllowedAttributes; read by IsAllowedAttribute, and through it by four
		/// branches of IsAllowedAttributeForTag.
		/// </summary>
		private static System.Collections.ArrayList allowedAttributes;

		/// <summary>
		/// Filled by InitSecondaryTags; read only by IsSecondaryTag.
		/// </summary>
		private static System.Collections.ArrayList secondaryTags;

		/// <summary>
		/// Filled by InitEmptyTags; read only by IsEmptyTag, which compares against lowered input.
		/// </summary>
		private static System.Collections.ArrayList emptyTags;

		/// <summary>
		/// Filled by InitLowerCaseNames; read only by IsLowerCaseName, which also lowers its input.
		/// </summary>
		private static System.Collections.ArrayList lowerCaseNames;

		/// <summary>
		/// Per-tag list for the first branch of IsAllowedAttributeForTag; it must agree with
		/// allowedAttributes for an entry to take effect.
		/// </summary>
		private static System.Collections.ArrayList attributeSet1;

		/// <summary>
		/// Per-tag list for the second branch; it is gated by allowedAttributes like attributeSet1.
		/// </summary>
		private static System.Collections.ArrayList attributeSet2;

		/// <summary>
		/// Per-tag list for the third branch, also gated by allowedAttributes.
		/// </summary>
		private static System.Collections.ArrayList attributeSet3;

		/// <summary>
		/// Single-entry list that alone decides for the fourth tag.
		/// </summary>
		private static System.Collections.ArrayList attributeSet4;

		/// <summary>
		/// Three-entry list that alone decides for the sixth tag tested.
		/// </summary>
		private static System.Collections.ArrayList attributeSet5;

		/// <summary>
		/// Six-entry list read by the tenth branch of IsAllowedAttributeForTag.
		/// </summary>
		private static System.Collections.ArrayList attributeSet6;

		/// <summary>
		/// Two-entry list read by the seventh branch.
		/// </summary>
		private static System.Collections.ArrayList attributeSet7;

		/// <summary>
		/// Two-entry list read by the eighth branch.
		/// </summary>
		private static System.Collections.ArrayList attributeSet8;

		/// <summary>
		/// Six-entry list read by the eleventh and last branch.
		/// </summary>
		private static System.Collections.ArrayList attributeSet9;

		/// <summary>
		/// Four-entry list read by the ninth branch, despite its number.
		/// </summary>
		private static System.Collections.ArrayList attributeSet10;

		/// <summary>
		/// Maps name strings to boxed char values; read by IsEntity and GetEntityChar, and filled
		/// by InitEntities.
		/// </summary>
		private static System.Collections.Hashtable entities;
	}
}
