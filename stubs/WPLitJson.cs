// Stand-in for WPLitJson, the LitJson build the game ships for Windows Phone: hands on to the
// LitJson package, which does the same work.
namespace WPLitJson {
  public static class JsonMapper {
    public static T ToObject<T>(string json) {
      return LitJson.JsonMapper.ToObject<T>(json);
    }

    public static string ToJson(object obj) {
      return LitJson.JsonMapper.ToJson(obj);
    }
  }
}
