/// <summary>
/// Addresses of the music host.
/// </summary>
public static class Urls
{
    public const string MUSIC_PLAYLIST_URL = "http://127.0.0.1:8642/music/playlist";
    public const string MUSIC_URL = "http://127.0.0.1:8642/music/";
    public const string MUSIC_EXTENSION = ".ogg";
}
