// Stand-in for the TextMesh Pro package: the scripts only import its namespace, so it just has to exist.
namespace TMPro
{
    public static class TMP_Namespace { }
}
