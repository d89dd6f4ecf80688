/*
 * Builds shape, text and image items from their prefabs and checks how each one maps its data to
 * its on-screen rect, how it clones and how it records edits; it then restores whole projects both
 * asynchronously and synchronously. Before each test, the constructor resets the engine loop and
 * adds the two tagged roots; the restore checks then find canvases under D2Root and playables
 * under D3Root. The asynchronous restore is driven by running frames until its callback fires. The
 * ground material's bundle passes through a file in the .fsv~ folder, which the constructor
 * creates and the ground tests delete.
 */
using System.IO;
using System.Text;
using VisionManager.Assets.Image;
using System.Linq;
using TMPro;
using UnityEngine;
using Vision.Editor;
using Vision.Manager;
using Vision.Module;
using Vision.Unity;
using Xunit;

/// <summary>
/// Scene items and restoring a project, in a scene that holds what the editor scene
/// would: the tagged 2-D and 3-D roots.
/// </summary>
public class RestoreProjectTests
{
    public RestoreProjectTests()
    {
        // Each test starts from a reset loop. Fonts are kept across tests and are loaded only the
        // first time.
        EngineLoop.Reset();
        if (!FontManager.InitFinished)
            FontManager.Initialize();
        // These tags match the class comment's 2-D and 3-D roots, which the restore tests later
        // read back from the editor data.
        new GameObject("2d root") { tag = "2d" };
        new GameObject("3d root") { tag = "3d" };
        // Creating a directory that already exists does nothing, so every test can make this call
        // before writing GroundFile.
        Directory.CreateDirectory(".fsv~");
    }

    /// <summary>
    /// Returns a red-stroked star whose data size is width by height. The item's rect comes out at
    /// a thousandth of that, so Shape(500, 200) gives 0.5 by 0.2.
    /// </summary>
    static VisionShape Shape(float width, float height)
    {
        return new VisionShape(new SVGModule { Type = "SvgShape_Star", Width = width, Height = height, Style = new StrokeStyle { color = Color.red } });
    }

    /// <summary>
    /// Compares with Vector2's == operator, and on failure reports the actual x and y so that a
    /// wrong size shows its numbers.
    /// </summary>
    static void Near(Vector2 expected, Vector2 actual)
    {
        Assert.True(expected == actual, actual.x + ", " + actual.y);
    }

    [Fact]
    public void ShapeSizeIsAThousandthOfItsDataAndItsCloneGetsANewUid()
    {
        var svg = Object.Instantiate(VisionResourceUtility.Prefab_Shape);
        svg.SetShape(Shape(500, 200));
        // 500 by 200 in data becomes 0.5 by 0.2 on the rect, while the drawn texture keeps the
        // full 500 pixels of width.
        Assert.Equal(new Vector2(0.5f, 0.2f), svg.Rect.sizeDelta);
        Assert.Equal(500, svg.RawImage.texture.width);

        // This goes the other way: Flush copies the rect back into the data, so 0.3 by 0.1 becomes
        // 300 by 100.
        svg.Rect.sizeDelta = new Vector2(0.3f, 0.1f);
        svg.Flush();
        Assert.Equal(new Vector3(300, 100, 0), svg.Shape.Size);

        // The clone gets its own uid, and changing its shape's size leaves the source at 300 by
        // 100, so the two do not share shape data.
        var copy = (MonoVisionSVG)svg.Clone();
        Assert.NotEqual(svg.GetUid(), copy.GetUid());
        copy.Shape.Size = new Vector3(1, 1, 0);
        Assert.Equal(new Vector3(300, 100, 0), svg.Shape.Size);

        // A redraw lets the texture drawn before go, and leaves the copy's own texture alone.
        Texture before = svg.RawImage.texture;
        svg.ReDraw();
        // One frame lets the old texture be destroyed. A destroyed Unity object compares equal to
        // null, and the check below depends on that.
        EngineLoop.RunFrame();
        Assert.True(before == null);
        Assert.True(copy.RawImage.texture != null);
    }

    [Fact]
    public void TextFlushReadsTheTypedTextBackAndItsCloneHasItsOwnMaterial()
    {
        var text = Object.Instantiate(VisionResourceUtility.Prefab_Text);
        text.SetVisionText(new VisionText { PlainText = "one", TagText = "one", InputWidth = 1, Font = { FontSize = 0.2f } });
        // Two frames pass before text is typed into the field. Flush then reads the field's text
        // into PlainText.
        EngineLoop.RunFrames(2);
        text.GetComponent<TMP_InputFieldCustom>().text = "typed";
        text.Flush();
        Assert.Equal("typed", text.Text.PlainText);

        var copy = (MonoVisionText)text.Clone();
        Assert.NotEqual(text.GetUid(), copy.GetUid());
        // Each clone holds its own font material, so a softness value set on the copy's material
        // does not reach the source's.
        Assert.NotSame(text.txtComponent.fontMaterial, copy.txtComponent.fontMaterial);
        copy.txtComponent.fontMaterial.SetFloat("_UnderlaySoftness", 0.7f);
        Assert.NotEqual(0.7f, text.txtComponent.fontMaterial.GetFloat("_UnderlaySoftness"));
    }

    [Fact]
    public void ResizeScalesTheDraggedAxesAndTheReleaseLeavesOneUndoRecord()
    {
        var image = Object.Instantiate(VisionResourceUtility.Prefab_Image);
        // The image is 0.4 by 0.2 and turned 90 degrees, so screen-space drag vectors have to be
        // mapped into the item's own axes.
        image.SetVisionImage(new VisionImage { ImageCRC = "none", SizeDelta = new Vector2(0.4f, 0.2f) }, false);
        image.transform.localEulerAngles = new Vector3(0, 0, 90);
        // This is the history count before the drag. The release must add exactly one record to
        // it.
        int records = VisionApp.History.Records.Count;

        image.BeginRecord();
        // Turned a quarter, the item's right edge lies up the screen.
        image.ForceSizeScale(new Vector3(0, 1, 0), new Vector3(0, 2, 0), OperateAxis.right);
        // Dragging from (0,1,0) to (0,2,0) doubles the distance along the right edge, so the width
        // goes from 0.4 to 0.8 and the height is unchanged.
        Near(new Vector2(0.8f, 0.2f), image.Rect.sizeDelta);
        // The corner drag from (-1,1) to (-3,3) triples both axes. The result, 1.2 by 0.6, is
        // three times the size at BeginRecord (0.4 by 0.2), not three times the 0.8 width the
        // previous call left.
        image.ForceSizeScale(new Vector3(-1, 1, 0), new Vector3(-3, 3, 0), OperateAxis.topRight);
        Near(new Vector2(1.2f, 0.6f), image.Rect.sizeDelta);

        // Pressing and then releasing the mouse over two frames ends the drag, and the release
        // writes the record.
        EngineLoop.SetMouseButton(0, true);
        EngineLoop.RunFrame();
        EngineLoop.SetMouseButton(0, false);
        EngineLoop.RunFrame();
        Assert.Equal(records + 1, VisionApp.History.Records.Count);
        // The first change in the record that names a member holds the size before and after the
        // whole drag, not after each step.
        var size = VisionApp.History.Records.Last().First(c => c.Member != null);
        Near(new Vector2(0.4f, 0.2f), (Vector2)size.Before);
        Near(new Vector2(1.2f, 0.6f), (Vector2)size.After);

        // The next drag starts from the size the last one left.
        image.ForceSizeScale(new Vector3(0, 1, 0), new Vector3(0, 0.5f, 0), OperateAxis.right);
        // A width of 1.2 times 0.5 gives 0.6, and the height stays at 0.6.
        Near(new Vector2(0.6f, 0.6f), image.Rect.sizeDelta);
    }

    /// <summary>
    /// The asynchronous restore test writes the ground bundle to this path, and the ground tests
    /// delete it afterwards.
    /// </summary>
    const string GroundFile = ".fsv~/____ground";
    /// <summary>
    /// These base-64 image bytes are turned into an image asset, and its CRC links the groups'
    /// images to that asset.
    /// </summary>
    const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";

    /// <summary>
    /// Builds one canvas holding a text, a shape and an image. Their HierarchyIndex values 0, 1 and
    /// 2 set the order the restore must keep, and crc picks the image asset.
    /// </summary>
    static VisionGroup Group(int index, string crc)
    {
        var text = new VisionText { PlainText = "t", TagText = "t", InputWidth = 1, HierarchyIndex = 0, Font = { FontSize = 0.2f } };
        var shape = Shape(240, 240);
        shape.HierarchyIndex = 1;
        var image = new VisionImage { ImageCRC = crc, SizeDelta = new Vector2(0.3f, 0.2f), HierarchyIndex = 2 };
        return new VisionGroup { Canvas = new VisionCanvas { GroupIndex = index }, Images = { image }, Texts = { text }, Shapes = { shape } };
    }

    // The ground's data is decoded on a worker thread, so frames run until the result or 5 s.
    static void Frames(System.Func<bool> until)
    {
        for (var end = System.DateTime.Now.AddSeconds(5); !until() && System.DateTime.Now < end;)
            EngineLoop.RunFrame();
    }

    [Fact]
    public void AsyncRestoreBuildsGroundPlayableAndEachCanvasWithItsItemsInHierarchyOrder()
    {
        ApplicationLauncherV2.HasRunLauncher = true;
        // The decoded asset is registered so that the restored images can find it by its CRC.
        ImageAsset.TryFromData(System.Convert.FromBase64String(Png), out ImageAsset asset);
        VisionApp.assets.AddImage(asset);
        // This is the ground data read from GroundFile: a bundle named ground holding a material
        // named Grass.
        File.WriteAllText(GroundFile, "AssetBundle ground\nMaterial Grass");
        // Loads the props bundle into memory so that the playable naming props and Chair can be
        // built from it.
        AssetBundle.LoadFromMemory(Encoding.UTF8.GetBytes("AssetBundle props\nGameObject Chair"));
        // The groups are listed with GroupIndex 1 before 0, which shows that canvases are ordered
        // by their index rather than by their position in the list.
        var project = new VisionProject { Data = new[] { Group(1, asset.CRC), Group(0, asset.CRC) } };
        project.Playbles.Add(new VisionPlayable { ObjectInfo = { BundleName = "props", AssetName = "Chair" } });
        string result = null;

        // The callback concatenates ok and code, so success with code 0 reads "True0". The
        // progress callback ignores what it is given.
        VisionApp.Builder.AsyncRestoreVisionProject(project, (ok, code) => result = ok + code, (p, log) => { });
        Frames(() => result != null);
        // The file is removed before the asserts so that a failing check does not leave it behind
        // for the next test.
        File.Delete(GroundFile);

        Assert.Equal("True0", result);
        var data = VisionApp.Editor.Data;
        Assert.Equal("Grass", data.GroundMeshRenderer.material.name);
        Assert.Equal("Chair", data.D3Root.GetComponentInChildren<MonoVisionPlayable>().name);
        var canvases = data.CanvasDataActives;
        // DisplayIndex comes out as 0 then 1, even though the data listed the groups as 1 then 0.
        Assert.Equal(new[] { 0, 1 }, canvases.Select(c => c.DisplayIndex));
        foreach (var canvas in canvases)
        {
            Assert.Same(data.D2Root, canvas.transform.parent);
            // GetComponentsInChildren lists the canvas's own object first, so Skip(1) drops the
            // item found there and leaves the three children.
            var items = canvas.GetComponentsInChildren<MonoVisionItem>().Skip(1).ToArray();
            // Text, shape, image is the order of their HierarchyIndex values 0, 1 and 2.
            Assert.Equal(new[] { typeof(MonoVisionText), typeof(MonoVisionSVG), typeof(MonoVisionImage) }, items.Select(i => i.GetType()));
            // The restored image shows the registered asset's own texture object.
            Assert.Same(asset.Get(), ((MonoVisionImage)items[2]).RawImage.texture);
        }
    }

    [Fact]
    public void SynchronousRestoreBuildsOnlyImagesAndTexts()
    {
        var project = new VisionProject { Data = new[] { Group(0, "none") } };
        // The plain builder runs immediately and is given no callback. Of the three items only the
        // image and the text appear, and no playable is built.
        new PlayerBuilder().RestoreVisionProject(project, null);
        var canvas = Object.FindObjectOfType<MonoVisionCanvas>();
        var items = canvas.GetComponentsInChildren<MonoVisionItem>().Skip(1);
        // The types are sorted by name because this check does not cover their order.
        Assert.Equal(new[] { typeof(MonoVisionImage), typeof(MonoVisionText) }, items.Select(i => i.GetType()).OrderBy(t => t.Name));
        Assert.Empty(Object.FindObjectsOfType<MonoVisionPlayable>());
    }

    [Fact]
    public void GroundTakesTheBundlesFirstMaterialOnOnePlane()
    {
        var handler = new VisionGroundHandler();
        handler.Handle(new VisionGround());
        // A ground with no material bundle creates no renderer, and a missing Unity object
        // converts to false.
        Assert.False(VisionApp.Editor.Data.GroundMeshRenderer);

        foreach (var material in new[] { "Sand", "Snow" })
        {
            // Each bundle holds two materials. The first one, whose name matches the bundle's
            // name, is the one the ground must show.
            var bundle = "AssetBundle " + material + "\nMaterial " + material + "\nMaterial Other";
            // The bundle bytes travel base-64 encoded in GroundMaterialData.
            handler.Handle(new VisionGround { GroundMaterialBundleName = material, GroundMaterialData = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(bundle)) });
            // Decoding happens off the main thread, so frames run until the renderer shows this
            // material or the 5 s are used up.
            Frames(() => VisionApp.Editor.Data.GroundMeshRenderer && VisionApp.Editor.Data.GroundMeshRenderer.material.name == material);
            Assert.Equal(material, VisionApp.Editor.Data.GroundMeshRenderer.material.name);
        }
        File.Delete(GroundFile);
        // Two grounds were handled, yet only one MeshRenderer sits under the 3-D root, so both
        // grounds used a single plane.
        Assert.Single(VisionApp.Editor.Data.D3Root.GetComponentsInChildren<MeshRenderer>());
    }
}
