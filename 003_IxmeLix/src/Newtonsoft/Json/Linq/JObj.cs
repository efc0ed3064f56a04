/*
 * Returns one member of a JSON object as text, or logs a message and returns null when the member
 * is missing or reading it throws; any non-empty objName prefixes the logged message.
 */
namespace Newtonsoft.Json.Linq
{
    public static class JObj
    {
        public static string GetValue(JObject o, string member, string objName = "")
        {
            string member_value = null;

            if (!string.IsNullOrEmpty(objName))
                objName += ": ";

            try
            {
                if (!o.ContainsKey(member) )
                {
                    QuasaliaUtil.Log.New(objName + "JSON object does not contain member {0}", member);
                    return null;
                }

                // Converting the token with ToString gives nested objects and arrays back as JSON
                // text.
                member_value = o[member].ToString();
            }
            catch
            {
                QuasaliaUtil.Log.New(objName + "Error reading JSON object member {0}", member);
                return null;
            }

            return member_value;
        }
    }
}
