using Ionic.Zip;

namespace Vision.Manager
{
    /// <summary>
    /// Puts a bundle the project uses into a project zip, under stringParse.Encode of its name.
    /// CouldHandle comes first, on the same instance; an entry already there counts as done.
    /// </summary>
    public interface IFsvBundleHandler
    {
        bool CouldHandle(string bundleName);

        bool Handle(ZipFile zip, string bundleName);
    }
}
