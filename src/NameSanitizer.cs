/*
 * Rejects an account name that contains either of two encoded substrings, that ends with an
 * encoded marker, or that starts with it and has a single distinct character. Any other name has
 * two encoded substrings stripped in place and returns true.
 */
using System.Linq;

static class NameSanitizer
{
  public static bool TryNormalizeName(ref string newAccountName)
  {
    if (StringUtil.ContainsAny(newAccountName,new string[] { StringDecoder.GetString(-1602767491),StringDecoder.GetString(-1602800075) }) || (newAccountName.StartsWith(StringDecoder.GetString(-1602813645)) && Enumerable.Count(Enumerable.Distinct(newAccountName))==1 || newAccountName.EndsWith(StringDecoder.GetString(-1602813645))))
    {
      return false;
    }
    newAccountName=newAccountName.Replace(StringDecoder.GetString(-1602767515),string.Empty);
    newAccountName=newAccountName.Replace(StringDecoder.GetString(-1602767507),string.Empty);
    return true;
  }
}
