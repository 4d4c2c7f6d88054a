/*
 * Declares an empty cAppEsteemJson class with no members.
 */
namespace BrileDor.Base.AppEstmApi
{
   public class cAppEsteemJson
    {
    }
}
