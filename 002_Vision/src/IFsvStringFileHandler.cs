namespace Vision.Manager
{
    /// <summary>
    /// Puts a bundle the project uses into a StringFile as Base64 under its plain name.
    /// CouldHandle comes first, on the same instance; an entry already there counts as done.
    /// </summary>
    public interface IFsvStringFileHandler
    {
        bool CouldHandle(string bundleName);

        bool Handle(StringFile sf, string bundleName);
    }
}
