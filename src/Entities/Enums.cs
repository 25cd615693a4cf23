using System.Text.Json.Serialization;

namespace SellaZo.Entities
{
    public static class Enums
    {
        [JsonConverter(typeof(JsonStringEnumConverter<SignInResult>))]
        public enum SignInResult
        {
            Onaylandı,
            Reddedildi
        }
    }
}
