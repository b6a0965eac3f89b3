// Builds the game's embedded content from the readable sources in Sugar/Resources/Source, through the game's
// own serializer (ProtoSerializerService) and database classes (PlayerDatabaseConnection, GameDataManager, row types):
//   metadata.json                -> Packages/DORRIVIO_Core_1.0.8_0_METADATA.bytes  (MetadataPackage)
//   Files/*.png, Files/Portraits -> Packages/DORRIVIO_Core_1.0.8_0_FILES.bytes     (FilePackage: item files, portraits)
//   default.json                 -> DefaultData/default.bytes                       (the new player's SQLite save)
// usage: dotnet run --project tools/ContentBuilder [path of Sugar/Resources]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sugar;
using Sugar.AbstractObjects;
using Sugar.Common;
using Sugar.AbstractObjects.Levels;
using Sugar.Data;
using Sugar.Dialogs;
using Sugar.Packages;
using Sugar.Serializer;
using Sugar.Services.Startup;
using Sugar.WorldObjects.Camps;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty;
using Sugar.WorldObjects.Plots;
using Sugar.WorldObjects.Worlds;
using GameFile = Sugar.Common.File;
using File = System.IO.File;

static class Program
{
    static readonly ProtoSerializerService Serializer = new ProtoSerializerService();

    static void Main(string[] args)
    {
        string resources = args.Length > 0 ? args[0] : FindResources();
        string source = Path.Combine(resources, "Source");
        Write(Path.Combine(resources, "Packages", RepositoryLoader.EmbeddedMetadataPackageName), Serializer.SerializeProtoObjectToBytes(Metadata(source)));
        Write(Path.Combine(resources, "Packages", RepositoryLoader.EmbeddedFilePackageName), Serializer.SerializeProtoObjectToBytes(Files(source)));
        DefaultSave(Path.Combine(source, "default.json"), Path.Combine(resources, "DefaultData", "default.bytes"));
    }

    static string FindResources()
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "Sugar"))) dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
        return Path.Combine(dir, "Sugar", "Resources");
    }

    static void Write(string path, byte[] bytes)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
        Console.WriteLine("{0}: {1} bytes", path, bytes.Length);
    }

    /// <summary>
    /// Each dialog message starts from MessageDefaults; an image without Facing stands for both "front" and "back";
    /// an item without a thumbnail uses its first image.
    /// </summary>
    static MetadataPackage Metadata(string source)
    {
        JObject json = JObject.Parse(File.ReadAllText(Path.Combine(source, "metadata.json")));
        JObject defaults = (JObject)json["MessageDefaults"];
        foreach (JObject message in json.SelectTokens("Dialogs[*].Messages[*]").ToList())
        {
            JObject merged = (JObject)defaults.DeepClone();
            merged.Merge(message);
            message.Replace(merged);
        }
        MetadataPackage package = json.ToObject<MetadataPackage>();
        foreach (ArtAssetObject item in package.Items)
        {
            item.Images = item.Images.SelectMany(i => i.Facing != null ? new[] { i } : new[] { "front", "back" }.Select(f =>
                new Image { Facing = f, FileId = i.FileId, State = i.State, Frame = i.Frame, DisplayTime = i.DisplayTime })).ToList();
            item.ThumbnailFileId = item.ThumbnailFileId ?? item.Images[0].FileId;
        }
        return package;
    }

    static FilePackage Files(string source)
    {
        string folder = Path.Combine(source, "Files");
        var package = new FilePackage { Set = "Core", ClientVersion = "1.0.8", PackageVersion = "0", ItemFiles = new ItemFiles(), PortraitFiles = new PortraitFiles() };
        package.ItemFiles.Files.AddRange(Directory.GetFiles(folder, "*.png").OrderBy(p => p, StringComparer.Ordinal).Select(Png));
        package.PortraitFiles.Files.AddRange(Directory.GetFiles(Path.Combine(folder, "Portraits"), "*.png").OrderBy(p => p, StringComparer.Ordinal)
            .Select(p => new Portrait { Name = Path.GetFileNameWithoutExtension(p), File = Png(p) }));
        return package;
    }

    static GameFile Png(string path)
    {
        string id = Path.GetFileNameWithoutExtension(path);
        return new GameFile { Id = id, _id = id, Name = Path.GetFileName(path), ContentType = "image/png", Type = "image", Encoding = "base64",
            Data = Convert.ToBase64String(File.ReadAllBytes(path)) };
    }

    class Castle
    {
        public WorldRuntime World;
        public List<PlotRuntime> Plots;
        public List<CampRuntime> Camps;
        public List<CofferRuntime> Coffers;
        public List<TreeRuntime> Trees;
        public List<TerrainRuntime> Terrain;
        public LevelRuntime Level;
        public List<Bank> Banks;
        public GlobalData Global;
    }

    /// <summary>
    /// Writes the castle the way the game saves one: ids from the save's own id counter, every row parented to the
    /// world (or to its plot), shapes as their own rows.
    /// </summary>
    static void DefaultSave(string source, string path)
    {
        Castle castle = JsonConvert.DeserializeObject<Castle>(File.ReadAllText(source));
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, new byte[0]);
        var connection = new PlayerDatabaseConnection(path);
        var data = new GameDataManager(() => connection.SQLiteConnection);
        Func<int> id = connection.GenerateId;

        WorldRuntime world = castle.World;
        world.Id = id();
        data.Save(world);
        foreach (PlotRuntime plot in castle.Plots)
        {
            plot.Id = id();
            plot.ParentId = world.Id;
            plot.ParentType = world.StorageClass;
            plot.XPosition = plot.Shape.Left / Constants.TilesPerMeter;
            plot.ZPosition = plot.Shape.Top / Constants.TilesPerMeter;
            plot.ShapeId = plot.Shape.Id = id();
            plot.Shape.ParentId = plot.Id;
            plot.Shape.ParentType = plot.StorageClass;
            data.Save(plot.Shape);
            data.Save(plot);
        }
        foreach (CampRuntime camp in castle.Camps)
        {
            Place(camp, castle, id());
            camp.Shape = new ShapeRuntime(0, 0, 40, 40) { Id = id(), ParentId = camp.Id, ParentType = camp.StorageClass };
            camp.ShapeId = camp.Shape.Id;
            data.Save(camp.Shape);
            data.Save(camp);
        }
        castle.Coffers.ForEach(x => data.Save(Place(x, castle, id())));
        castle.Trees.ForEach(x => data.Save(Place(x, castle, id())));
        castle.Terrain.ForEach(x => data.Save(Place(x, castle, id())));
        castle.Level.Id = id();
        data.Save(castle.Level);
        castle.Banks.ForEach(b => { b.Id = id(); data.Save(b); });
        castle.Global.Id = id();
        data.Save(castle.Global);
        // Small pages keep the file of empty tables small (the save keeps whatever page size its file has).
        connection.SQLiteConnection.Execute("PRAGMA page_size = 512");
        connection.SQLiteConnection.Execute("VACUUM");
        connection.CloseConnection();
        Console.WriteLine("{0}: {1} bytes", path, new FileInfo(path).Length);
    }

    static T Place<T>(T row, Castle castle, int id) where T : Object2D
    {
        row.Id = id;
        PlotRuntime plot = row.ParentType == "Plot" ? castle.Plots[row.ParentId - 1] : null;
        row.ParentId = plot != null ? plot.Id : castle.World.Id;
        row.ParentType = plot != null ? plot.StorageClass : castle.World.StorageClass;
        row.XPosition /= Constants.TilesPerMeter;
        row.ZPosition /= Constants.TilesPerMeter;
        return row;
    }
}
