/*
 * Extends the content manager so it reads assets from one packed archive file, Content.stew, and
 * falls back to the normal loader for anything not in it. It can also cache loaded assets under a
 * normalized key. The constructors read the archive header into a table of names, offsets and
 * sizes, and may prefetch every entry's bytes into memory. Load and LoadTexture go through the
 * cache, and the base loader calls back into OpenStream. OpenStream serves archived bytes from
 * memory, reads them on demand when they are absent, and can drop them after one use. LoadTexture
 * also adds first-time texture counts and sizes to global statistics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Core
{
    public class StewContentManager : ContentManager
    {
        private readonly string StewFilename;
        private const int MaxStewFileNameLength = 1024;

        /// <summary>
        /// Keys are the lower-cased archive paths from the header. Each value holds an offset, a
        /// size and any bytes loaded so far.
        /// </summary>
        private readonly Dictionary<string, StewContentFile> StewedFiles;
        /// <summary>
        /// Keyed by the same normalized path, so an asset requested with different casing or
        /// slashes is loaded only once.
        /// </summary>
        private readonly Dictionary<string, object> CachedAssets;

        /// <summary>
        /// When false, Load skips the cache entirely; LoadTexture still caches regardless of this
        /// flag.
        /// </summary>
        public bool AutomaticallyCacheAssets = true;
        /// <summary>
        /// Matching is on the exact requested type, so a subclass of a listed type is still cached.
        /// </summary>
        public List<Type> NeverCacheTypes = new List<Type> { typeof(Effect) };

        /// <summary>
        /// When true, OpenStream clears an entry's bytes after wrapping them, so prefetched data
        /// serves only the first read and later reads go back to the file.
        /// </summary>
        public bool FreePrefetchedDataAfterUse = true;


        public StewContentManager(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
            StewFilename = "Content.stew";
            StewedFiles = new Dictionary<string, StewContentFile>();
            CachedAssets = new Dictionary<string, object>();

            RootDirectory = "Content\\";

            // Without the archive file the table stays empty, so every asset falls through to the
            // normal loader.
            if (File.Exists(StewFilename))
            {
                ReadFileHeader();
                Prefetch();
            }
        }

        /// <summary>
        /// Same as the other constructor, but lets the caller skip prefetching so archived data is
        /// read from disk only when first opened.
        /// </summary>
        public StewContentManager(IServiceProvider serviceProvider, bool prefetch)
            : base(serviceProvider)
        {
            StewFilename = "Content.stew";
            StewedFiles = new Dictionary<string, StewContentFile>();
            CachedAssets = new Dictionary<string, object>();

            RootDirectory = "Content\\";

            if (File.Exists(StewFilename))
            {
                ReadFileHeader();

                if (prefetch)
                {
                    Prefetch();
                }
            }


        }

        public void Prefetch()
        {
            // Load the STEW file Content
            var stewInFile = File.OpenRead(StewFilename);
            var reader = new BinaryReader(stewInFile);

            // Load contents of each file
            foreach (KeyValuePair<string, StewContentFile> file in StewedFiles)
            {
                // Each entry is found by its absolute offset, so header order need not match data
                // order. The size is cast to int, so each entry must fit in an int-sized byte
                // array.
                stewInFile.Position = file.Value.Offset;
                file.Value.Data = reader.ReadBytes((int)file.Value.Size);
            }

            // Done reading the STEW file
            reader.Close();
        }

        public void FlushPrefetched()
        {
            // Should free up memory used from prefetching STEW content.
            foreach (StewContentFile file in StewedFiles.Values)
            {
                // Entries emptied here are read from the archive again the next time OpenStream
                // needs them.
                file.Data = null;
            }
            GC.Collect();
        }

        public override T Load<T>(string assetName)
        {
            // The base loader receives the original name here, and no cache entry is made.
            if (!AutomaticallyCacheAssets || NeverCacheTypes.Contains(typeof(T)))
            {
                return base.Load<T>(assetName);
            }

            // The cache key is the normalized path, but the base loader still gets the original
            // asset name.
            var keyedAssetName = PathAndFilenameFromAssetName(assetName);
            return LoadFromCache<T>(keyedAssetName, assetName);
        }

        public Texture2D LoadTexture(string textureName)
        {
            var keyedAssetName = PathAndFilenameFromAssetName(textureName);

            // Checked before loading so the statistics below count each texture only the first
            // time it enters the cache.
            var wasAlreadyCached = CachedAssets.ContainsKey(keyedAssetName);

            var texture = LoadFromCache<Texture2D>(keyedAssetName, textureName);

            if (!wasAlreadyCached)
            {
                GlobalAccess.TheStatisticsManager.LoadedAssets.Textures.MetaDataTextures++;

                int textureBytes;

                var pixels = texture.Width * texture.Height;

                switch (texture.Format)
                {
                    case SurfaceFormat.Dxt1:
                        // Top mip level only: e.g. a 256x256 Dxt1 texture gives 65536/2 = 32768.
                        textureBytes = pixels/2; // 4 bits per texel.
                        break;

                    case SurfaceFormat.Dxt5:
                        textureBytes = pixels; // 8 bits per texel first mip level.
                        break;

                    case SurfaceFormat.Color:
                        textureBytes = pixels*4; // 32 bits per texel first mip level.
                        break;

                    default:
                        // The texture is already cached and counted by the time this throws, so a
                        // later LoadTexture of the same name returns it without throwing and
                        // without adding its memory.
                        throw new ContentLoadException("Unknown texture format - impossible to compute memory usage for it!");
                }

                GlobalAccess.TheStatisticsManager.LoadedAssets.Textures.MetaDataTextureMemory += textureBytes;
            }

            return texture;
        }


        protected override Stream OpenStream(string assetName)
        {
            if (StewedFiles == null)
            {
                return base.OpenStream(assetName);
            }
            var keyedAssetName = PathAndFilenameFromAssetName(assetName);

            // Check in STEW archive
            if (StewedFiles.ContainsKey(keyedAssetName))
            {
                StewContentFile fileInStew = StewedFiles[keyedAssetName];

                // Load content if needed
                MemoryStream stream = null;
                // Missing bytes mean either that no prefetch ran or that they were freed after an
                // earlier use; either way they are read from the archive by offset.
                if (fileInStew.Data == null)
                {
                    var stewInFile = File.OpenRead(StewFilename);
                    var reader = new BinaryReader(stewInFile);

                    stewInFile.Position = fileInStew.Offset;
                    fileInStew.Data = reader.ReadBytes((int)fileInStew.Size);

                    reader.Close();
                }

                // The stream wraps the array itself, so clearing the entry's reference afterwards
                // leaves this stream readable.
                stream = new MemoryStream(fileInStew.Data);
                if (FreePrefetchedDataAfterUse)
                {
                    fileInStew.Data = null;
                }

                // Done
                return stream;
            }

            // Not in STEW, pass on to default
            return base.OpenStream(assetName);
        }

        /// <summary>
        /// Builds the lookup key. For example, "Fonts\Debug" becomes "Content\/Fonts\Debug", is
        /// lower-cased, has backslashes turned into slashes, and has "//" collapsed, giving
        /// "content/fonts/debug". Because that is not an entry, ".xnb" is appended.
        /// </summary>
        private string PathAndFilenameFromAssetName(string assetName)
        {
            // Create the keyed asset name (path only) for our data structure.
            string keyedAssetName = (RootDirectory + "/" + assetName).ToLowerInvariant();

            if (keyedAssetName.Contains("\\"))
            {
                keyedAssetName = keyedAssetName.Replace("\\", "/");
            }
            while(keyedAssetName.Contains("//"))
            {
                keyedAssetName = keyedAssetName.Replace("//", "/");
            }
            // A path that already matches an archive entry is used as is; otherwise ".xnb" is
            // appended, even when the asset will come from disk.
            if (!StewedFiles.ContainsKey(keyedAssetName))
            {
                keyedAssetName += ".xnb";
            }

            return keyedAssetName;
        }

        /// <summary>
        /// Header layout: an Int32 entry count, then for each entry an Int32 name length, the name
        /// characters, a skip to fill a 1024-byte name field, an Int64 offset and an Int64 size.
        /// The skip counts bytes, so it lines up only when each name character takes one byte.
        /// </summary>
        private void ReadFileHeader()
        {
            // Load the STEW file Header
            var stewInFile = File.OpenRead(StewFilename);
            var reader = new BinaryReader(stewInFile);

            var fileCount = reader.ReadInt32();

            for (var i = 0; i < fileCount; ++i)
            {
                // Load file header
                int filenameLength = reader.ReadInt32();
                var filename = new string(reader.ReadChars(filenameLength));
                stewInFile.Position += MaxStewFileNameLength - filenameLength;
                long offset = reader.ReadInt64();
                long size = reader.ReadInt64();

                var keyedAssetName = filename.ToLowerInvariant();

                // A later entry with the same lower-cased name replaces an earlier one, so the
                // last duplicate in the header wins.
                if (StewedFiles.ContainsKey(keyedAssetName))
                {
                    StewedFiles.Remove(keyedAssetName);
                }

                StewedFiles.Add(keyedAssetName, new StewContentFile
                                                    {
                                                        Filename = filename,
                                                        Offset = offset,
                                                        Size = size
                                                    });
            }
            reader.Close();
        }


        private Stream GetStream(string assetName)
        {
            return OpenStream(assetName);
        }

        private T LoadFromCache<T>(string keyedAssetName, string assetName)
        {
            T asset;
            // Misses load through the base loader and store the result. Hits are cast to T, which
            // throws if the key was first loaded as an incompatible type.
            if (!CachedAssets.ContainsKey(keyedAssetName))
            {
                asset = base.Load<T>(assetName);
                CachedAssets.Add(keyedAssetName, asset);
            }
            else
            {
                asset = (T)CachedAssets[keyedAssetName];
            }
            return asset;
        }

        /// <summary>
        /// One archive entry. Data is null until its bytes are read, and again after they are
        /// freed.
        /// </summary>
        private class StewContentFile
        {
            public string Filename;
            public long Offset;
            public long Size;
            public byte[] Data;
        }
    }
}
