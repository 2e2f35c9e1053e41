/*
 * Stages multimedia assets and packs them, with book metadata, into an existing package file.
 * InitializeComponents builds a per-process temp folder and copies the viewer templates into it.
 * CollectAssets then walks the asset list, copies each usable source under that folder and records
 * its page placement in the overlay or video XML index through MapAssetToBlio or MapVideoToBlio.
 * EmbedDataInBlioPackage adds the source folder's metadata files, thumbnails and the whole staged
 * tree to the package and copies the result to the destination. DeleteComponents trims the
 * destination folder and removes the temp tree; appDir, tempDir and the slideshow fields are
 * static, so every instance shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace PackagerInternal
{
	/// <summary>
	/// Root of the asset list read through XmlSerializer; each Asset element fills Items, and the
	/// path fields are set by the caller before CollectAssets, EmbedDataInBlioPackage or Cleanup
	/// run.
	/// </summary>
	[XmlRoot("AssetList")]
	public class AssetList
	{
		/// <summary>
		/// Backing store for Items; it holds only Asset objects, since both AddAsset and the Items
		/// setter add nothing else.
		/// </summary>
		private ArrayList listAssets = new ArrayList();
		/// <summary>
		/// Folder of the running assembly, ending in a backslash so that names such as "Templates"
		/// can be appended directly.
		/// </summary>
		public static string appDir;
		/// <summary>
		/// Per-process staging root; every staged path below is built by appending a backslash-led
		/// subpath to it, so it must not end in a separator.
		/// </summary>
		public static string tempDir;
		/// <summary>
		/// Folder holding the book's metadata files, Flow folder and art; it must end in a
		/// separator, because file names are appended to it and its length is cut from Flow paths.
		/// </summary>
		public string sourceDir;
		/// <summary>
		/// Output folder, also expected to end in a separator because destFileName is appended to
		/// it directly.
		/// </summary>
		public string destDir;
		public string destFileName;
		/// <summary>
		/// Name of the folder that holds the current image-list slideshow; empty until the first
		/// usable image of an asset is met, and reset for each asset.
		/// </summary>
		public static string slideShowFolder;
		/// <summary>
		/// Accumulated img tags for the current image-list slideshow, written into its HTML page
		/// once the asset's last path is reached.
		/// </summary>
		public static string imageRefs;

		public AssetList()
		{
		    
		}
		
		/// <summary>
		/// Sets appDir and tempDir, then builds the staging tree; returns 0 on success, 8 if the
		/// paths cannot be resolved, or the nonzero code from SetupBlioTempDir.
		/// </summary>
		public uint InitializeComponents() {
		    try {
                // Location of the executing assembly gives the folder that must contain the
                // Templates directory.
                appDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
				tempDir = System.IO.Path.GetTempPath();
		        // Adding the process ID keeps the staging folders of two runs at once apart, since
		        // each deletes its own folder at start and end.
		        System.Diagnostics.Process thisProc = System.Diagnostics.Process.GetCurrentProcess();
		        String pid = "BlioTemp";
		        pid += thisProc.Id.ToString();
				// GetTempPath ends in a separator, so the prefix and ID form a single subfolder
				// name, such as a temp path plus the prefix plus 4120.
				tempDir += pid;
		    } catch (Exception) {
		        return 8;
	        }
		    uint setupResult = SetupBlioTempDir();
		    if (setupResult != 0) {
		        return setupResult;
            }

		    return 0;
		}
		
		/// <summary>
		/// Runs Cleanup before removing the staging tree; Cleanup reads sourceDir and destDir, so
		/// both must be set or it throws before the teardown runs.
		/// </summary>
		public void DeleteComponents() {
		    Cleanup();
            TearDownBlioTempDir();
		}
		
		/// <summary>
		/// Each Asset is written as its own Asset element; the getter returns a fresh copy, so
		/// changes to the array do not reach the list.
		/// </summary>
		[XmlElement("Asset")]
		public Asset[] Items {
			get {
				Asset[] items = new Asset[listAssets.Count];
				listAssets.CopyTo(items);
				return items;
			}
			set {
				// A null assignment, as XmlSerializer may make, leaves the current list untouched
				// instead of clearing it.
				if (value == null)
					return;
				listAssets.Clear();
				foreach (Asset item in value)
					listAssets.Add(item);
			}
		}

		public int AddAsset(Asset item)
		{
			// Returns the zero-based position the asset took in the list.
			return listAssets.Add(item);
		}
		
		/// <summary>
		/// Only when source and destination are the same folder, deletes every subfolder except one
		/// named Assets and every file except the generated package, compared without case.
		/// </summary>
		public void Cleanup() {
		    if (sourceDir.ToLower().Equals(destDir.ToLower())) {
	            //remove items in the destination folder that are not the generated Blio file
	            string assetsDir = "Assets";
	            String[] contents = Directory.GetFileSystemEntries(destDir);
	            foreach (String item in contents)
	            {
	                // An entry that is a folder named Assets is kept; it also fails File.Exists,
	                // so the else branch leaves it alone too.
	                if (Directory.Exists(item) && Path.GetFileName(item).ToLower() != assetsDir.ToLower())
	                {
	                    Directory.Delete(item, true);
	                }
	                else if (File.Exists(item) && Path.GetFileName(item).ToLower() != destFileName.ToLower())
	                {
	                    File.Delete(item);
	                }
	            }
		    }
		}
		
		/// <summary>
		/// Copies every usable asset into the staging tree, writes its index entry, then prunes
		/// template folders that no asset used. Failures inside a single asset are caught, so one
		/// bad path does not stop the rest.
		/// </summary>
		public void CollectAssets()
		{
		    // Maps each source path or URL to a random eight-character name, so a path used by
		    // several assets is staged once and every asset points at the same copy.
		    Hashtable duplicateFileChecker = new Hashtable();
		    // These flags record which kinds produced output; they decide at the end whether the
		    // staging tree or its template folders are removed.
		    bool foundVideo = false;
            bool foundSlideshow = false;
            bool foundHtml = false;
            bool foundEmbedHtml = false;
			
			// Items returns a copy, so the loop sees the list as it was when the loop began.
			foreach (Asset asset in Items) 
			{
				Console.WriteLine("Analyzing " + asset.type + " asset...");
				// Reset for each asset, so an image-list slideshow never adds to the folder or tag
				// list of an earlier asset.
				slideShowFolder = "";
				imageRefs = "";
				
                int index = 0;
				// Used to spot the last path of an image-list slideshow, when its tags are written
				// into the page.
				int totalImages = asset.path.Length;
                foreach (string assetPath in asset.path) {
                    index++;
					
					// Video, url and html assets take only their first path; later paths are
					// skipped, while slideshows use every path.
					if (index > 1 && (asset.type.ToLower() == "video" || asset.type.ToLower() == "url" || asset.type.ToLower() == "html"))
					{
						continue;
					}

                    // Paths that are neither a file nor a folder are skipped, except for url
                    // assets, whose path is a web address and not a file.
                    if (!File.Exists(assetPath) && !Directory.Exists(assetPath) && asset.type.ToLower() != "url")
                        continue;
                    
                    if (!duplicateFileChecker.ContainsKey(assetPath)) {
                        // GetRandomFileName returns a name in eight-plus-three form; dropping the
                        // extension leaves eight characters, which serve as folder and file stem.
                        duplicateFileChecker.Add(assetPath, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
                    }
					
                    switch (asset.type.ToLower()) {
                        /************************* 
                        *           VIDEO         *
                        *************************/
                        case "video":
                            // Stages the video as VideoAssets\name\name.ext, where name is the
                            // random name of the source path.
                            try {
                                string videoFileOnly = duplicateFileChecker[assetPath].ToString();

                                string tempVideoName = videoFileOnly + Path.GetExtension(assetPath);
                                // If this source was already staged by an earlier asset the copy
                                // is skipped, but the asset still gets its own index entry below.
                                if (!File.Exists(tempDir + @"\KNFB\EnhancedContent\VideoAssets\" + videoFileOnly + @"\" + tempVideoName)) {
                                    Directory.CreateDirectory(tempDir + @"\KNFB\EnhancedContent\VideoAssets\" + videoFileOnly);
                                    File.Copy(assetPath, tempDir + @"\KNFB\EnhancedContent\VideoAssets\" + videoFileOnly + @"\" + tempVideoName, true);
                                }

                                string videoImagePath = "";
                                // The preview image keeps its own file name beside the video; when
                                // the asset has none, CoverImageUri is written as an empty string.
                                if (File.Exists(asset.previewImage))
                                {
                                    File.Copy(asset.previewImage, tempDir + @"\KNFB\EnhancedContent\VideoAssets\" + videoFileOnly + @"\" + Path.GetFileName(asset.previewImage), true);
                                    videoImagePath = "VideoAssets/" + videoFileOnly + "/" + Path.GetFileName(asset.previewImage);
                                }

                                // Paths in the index use forward slashes and are relative to the
                                // EnhancedContent folder.
                                MapVideoToBlio(asset, "VideoAssets/" + videoFileOnly + "/" + tempVideoName, videoImagePath);
                                foundVideo = true;
                            } catch (Exception e) { Console.Error.WriteLine(e.Message); }
                            break;

                        /************************* 
                        *          SLIDESHOW       *
                        *************************/
                        case "slideshow":
                            // A slideshow path is either a folder of images or a single image;
                            // File.GetAttributes works on folders, so the directory bit tells them
                            // apart.
                            try {
                                bool containsImages = false;
                                FileAttributes attr = File.GetAttributes(assetPath);
                                bool isFolder = (attr & FileAttributes.Directory) == FileAttributes.Directory;

                                if (isFolder) {
                                    // Folder form: the random name of the folder path names both
                                    // the copied folder and its HTML page.
                                    string folderName = duplicateFileChecker[assetPath].ToString();
                                    String[] contents = Directory.GetFiles(assetPath);
                                    foreach (String item in contents)
                                    {
                                        // A folder with no image files gives no slideshow and no
                                        // index entry.
                                        if (ImageUtility.IsImageFile(item))
                                            containsImages = true;
                                    }

                                    if (containsImages) {
                                        // The HTML page exists only if this same folder was staged
                                        // before, so the copy, rename and tag building run once
                                        // per source folder.
                                        if (!File.Exists(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\" + folderName + ".html"))
                                        {
                                            FileUtility.CopyDirectory(assetPath, tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\" + folderName, true);

                                            string copiedSlideShowFolder = tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\" + folderName;
                                            // The slide viewer page copied from the Templates
                                            // folder during setup becomes this slideshow's page.
                                            File.Copy(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\SlideViewer.html",
                                                tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\" + folderName + ".html", true);

                                            if (Directory.Exists(copiedSlideShowFolder))
                                            {
                                                String[] slideshowContents = Directory.GetFiles(copiedSlideShowFolder);
                                                foreach (String item in slideshowContents)
                                                {
                                                    // Every copied file, image or not, is renamed to a
                                                    // random stem with its original extension, so source
                                                    // names never appear in the package.
                                                    File.Move(item, Path.GetDirectoryName(item) + @"\" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + Path.GetExtension(item));
                                                }

                                                // Listed again after the renames, so the tags use
                                                // the new names.
                                                slideshowContents = Directory.GetFiles(copiedSlideShowFolder);
                                                string tempImageRefs = "";
                                                foreach (String item in slideshowContents)
                                                {
                                                    tempImageRefs = tempImageRefs +
                                                    "<a href=\"#\"><img src=\"" +
                                                    folderName + @"/" +
                                                    Path.GetFileName(item) +
                                                    "\" title=\"\"/></a>";
                                                }
                                                // The #IMAGENAMES# placeholder in the page is
                                                // replaced with the full list of tags.
                                                FileUtility.ReplaceInFile(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\" + folderName + ".html", "#IMAGENAMES#", tempImageRefs);
                                            }
                                        }

                                        // Mapped even when the page already existed, so each asset
                                        // that uses the folder gets its own overlay entry.
                                        MapAssetToBlio(asset, "OverlayAssets/Slideshow/" + folderName + ".html");
                                        foundSlideshow = true;
                                    }
                                }
                                else {
                                    //on the first occurrence of an image, create a folder for it
                                    if (slideShowFolder == "") {
                                        // The first usable image names the slideshow, so a list of
                                        // a.jpg and b.jpg, with a.jpg given name r1, gives folder
                                        // r1, page r1.html and image r1\r1.jpg.
                                        slideShowFolder = duplicateFileChecker[assetPath].ToString();
                                        MapAssetToBlio(asset, "OverlayAssets/Slideshow/" + slideShowFolder + ".html");
                                        foundSlideshow = true;
                                    }

                                    // The page and folder are created once; later images of the
                                    // same asset find the page and skip this.
                                    if (!File.Exists(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\" + slideShowFolder + ".html")) {
                                        Directory.CreateDirectory(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\" + slideShowFolder);
                                        File.Copy(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\SlideViewer.html",
                                            tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\" + slideShowFolder + ".html", true);
                                    }

                                    // Each image is copied under its own random stem into the
                                    // shared folder, and its tag is added to imageRefs.
                                    string imageFilenameOnly = duplicateFileChecker[assetPath].ToString();

                                    string tempImageName = imageFilenameOnly + Path.GetExtension(assetPath);
                                    File.Copy(assetPath, tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\" + slideShowFolder + @"\" + tempImageName, true);
                                    imageRefs = imageRefs +
                                        "<a href=\"#\"><img src=\"" +
                                        slideShowFolder + @"/" +
                                        tempImageName +
                                        "\" title=\"\"/></a>";
                                    // The placeholder is filled only when the loop reaches the
                                    // asset's last path, so the page gets every tag gathered up to
                                    // that point.
                                    if (index == totalImages)
                                        FileUtility.ReplaceInFile(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\" + slideShowFolder + ".html", "#IMAGENAMES#", imageRefs);
                                }
                            } catch (Exception) { }
                            break;

                        /************************* 
                        *             URL         *
                        *************************/
                        case "url":
                            try {
                                // The URL string itself is the key, so the same address used twice
                                // shares one viewer page.
                                string urlName = duplicateFileChecker[assetPath].ToString();

                                if (!File.Exists(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html\" + urlName + ".html")) {
                                    File.Copy(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html\HtmlViewer.html",
                                        tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html\" + urlName + ".html", true);
                                    // The #URL# placeholder in the copied HTML viewer is set to
                                    // the web address.
                                    FileUtility.ReplaceInFile(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html\" + urlName + ".html", "#URL#", assetPath);
                                }
                                MapAssetToBlio(asset, "OverlayAssets/Html/" + urlName + ".html");
                                foundHtml = true;
                            } catch (Exception) { }
                            break;

                        /************************* 
                        *          EMBEDDED HTML    *
                        *************************/
                        case "embedded html":
                            try {
                                // Only .html and .htm sources are used; other extensions produce
                                // no output and leave foundEmbedHtml unchanged.
                                string htmlName = duplicateFileChecker[assetPath].ToString();

                                if (Path.GetExtension(assetPath).ToLower() == ".html" ||
                                        Path.GetExtension(assetPath).ToLower() == ".htm") {
                                    if (!File.Exists(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html\" + htmlName + ".html")) {
                                        // When exportParentFolder is "true" in any case, the whole
                                        // folder holding the page is copied so its linked files
                                        // come along; otherwise only the page is copied into a
                                        // folder of its own.
                                        if (asset.exportParentFolder != null && asset.exportParentFolder.ToLower() == "true")
                                            FileUtility.CopyDirectory(Path.GetDirectoryName(assetPath), tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html\" + htmlName, false);
                                        else
                                            FileUtility.CopyFile(assetPath, tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html\" + htmlName);
                                        
                                        File.Copy(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html\HtmlViewer.html",
                                            tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html\" + htmlName + ".html", true);
                                        // The viewer is pointed at the copied page by a relative
                                        // path, such as name/index.html.
                                        FileUtility.ReplaceInFile(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html\" + htmlName + ".html", "#URL#", htmlName + "/" + Path.GetFileName(assetPath));
                                    }
                                    MapAssetToBlio(asset, "OverlayAssets/Html/" + htmlName + ".html");
                                    foundEmbedHtml = true;
                                }
                            } catch (Exception) { }
                            break;
                    }
                }
			}

		    // With no output of any kind, the EnhancedContent folder is removed so
		    // EmbedDataInBlioPackage adds none of it.
		    if (!foundVideo && !foundSlideshow && !foundHtml && !foundEmbedHtml)
		    {
                Console.WriteLine("No assets found!");
		        if (Directory.Exists(tempDir + @"\KNFB\EnhancedContent")) {
		            Directory.Delete(tempDir + @"\KNFB\EnhancedContent", true);
		            return;
		        }
            }
            else {
                // A kind that was used keeps its staged pages but loses its template page; a kind
                // that was not used loses its whole template folder.
                if (!foundSlideshow) {
                    if (Directory.Exists(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow"))
                        Directory.Delete(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow", true);
                }
                else {
                    File.Delete(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Slideshow\SlideViewer.html");
                }
                // Url and embedded html assets share the Html folder and its viewer template, so
                // it is removed only when neither was found.
                if (!foundHtml && !foundEmbedHtml)
                {
                    if (Directory.Exists(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html"))
                        Directory.Delete(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html", true);
                }
                else {
                    File.Delete(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Html\HtmlViewer.html");
                }
            }
		}
		
		/// <summary>
		/// Adds the book's metadata files, Flow content, art, thumbnails and the staged tree to the
		/// package at xpsFile. Each optional input is added only if present in sourceDir, and the
		/// finished package is then copied to destDir plus destFileName.
		/// </summary>
		public void EmbedDataInBlioPackage(string xpsFile)
		{
			Console.WriteLine("Embedding Metadata in Blio package...");
			long compressionLevel = 90;
            XpsUtility update = new XpsUtility(xpsFile, compressionLevel);

            //try to determine spine art width
            if (File.Exists(sourceDir + "Metadata.xml")) {
                double spineWidth = 1.0;
                if (File.Exists(sourceDir + "SpineArt.jpg"))
                {
                    spineWidth = ImageUtility.GetImageWidth(sourceDir + "SpineArt.jpg");
                }
                FileUtility.ReplaceInFile(sourceDir + "Metadata.xml", "#SPINEDEPTH#", spineWidth.ToString());
            }

            //Add TOC File (needs to be before flow folder)
			if (File.Exists(sourceDir + "TableOfContents.xml")) {
			    // The third argument to AddFile is a content-type override entry for the part;
			    // parts added with an empty string rely on the file types registered further down.
			    update.AddFile(sourceDir + "TableOfContents.xml", @"Documents\1\Other\TORVALIX\TableOfContents.xml", @"<Override PartName=""/Documents/1/Other/TORVALIX/TableOfContents.xml"" ContentType=""text/xml"" />");
			}
			//Add Meta data file
            if (File.Exists(sourceDir + "Metadata.xml")) {
                update.AddFile(sourceDir + "Metadata.xml", @"Documents\1\Other\TORVALIX\Metadata.xml", @"<Override PartName=""/Documents/1/Other/TORVALIX/Metadata.xml"" ContentType=""text/xml"" />");
            }

			//Add the contents of the Flow folder if it is there
			if (Directory.Exists(sourceDir + "Flow"))
			{
			    // Every file under Flow, at any depth, is added; thumbs.db files are skipped.
			    string[] flowContent = Directory.GetFiles(sourceDir + "Flow", "*", SearchOption.AllDirectories);
			    foreach (string filename in flowContent)
			    {
                    if (Path.GetFileName(filename).ToLower() == "thumbs.db")
                        continue;

			        // Package paths keep the path below sourceDir, from the Flow folder onward,
			        // whichever separator the listing uses after the folder that was passed in.
			        int stringStart = sourceDir.Length;
			        try
			        {
			            // With sourceDir C:\book\ and a file C:\book\Flow\a\p.xml, the kept part
			            // is Flow\a\p.xml.
			            string filenamePart = filename.Substring(stringStart);
			            update.AddFile(filename, @"Documents\1\Other\TORVALIX\" + filenamePart, @"");
			        }
			        catch (Exception)
			        {
			        }
			    }
			}

			//add spine art
			if(File.Exists(sourceDir + "SpineArt.jpg")) {
				// Spine, cover and back art are each added under a fixed name with a JPEG content
				// type.
				update.AddFile(sourceDir + "SpineArt.jpg", @"Documents\1\Other\TORVALIX\SpineArt.jpg", @"<Override PartName=""/Documents/1/Other/TORVALIX/SpineArt.jpg"" ContentType=""image/jpeg"" />");
			}

			//add cover art
			if (File.Exists(sourceDir + "CoverArt.jpg")) {
			    update.AddFile(sourceDir + "CoverArt.jpg", @"Documents\1\Other\TORVALIX\CoverArt.jpg", @"<Override PartName=""/Documents/1/Other/TORVALIX/CoverArt.jpg"" ContentType=""image/jpeg"" />");
			}
			
			//add back art
			if (File.Exists(sourceDir + "BackArt.jpg")) {
			    update.AddFile(sourceDir + "BackArt.jpg", @"Documents\1\Other\TORVALIX\BackArt.jpg", @"<Override PartName=""/Documents/1/Other/TORVALIX/BackArt.jpg"" ContentType=""image/jpeg"" />");
			}

            //Copy Thumbs
            if (Directory.Exists(sourceDir + "Thumbnails"))
            {
                int thumbCount = 0;
                // Every image in Thumbnails goes under the document's Metadata folder, each
                // declared as JPEG whatever its extension, and the count sets the number of pages
                // in the page map.
                String[] contents = Directory.GetFileSystemEntries(sourceDir + "Thumbnails");
                foreach (String item in contents)
                {
                    if (ImageUtility.IsImageFile(item))
                    {
                        thumbCount++;
                    	update.AddFile(item, @"Documents\1\Metadata\" + Path.GetFileName(item), @"<Override PartName=""/Documents/1/Metadata/" + Path.GetFileName(item) + "\" ContentType=\"image/jpeg\" />");
                    }
                }

                // The page map is written only when at least one thumbnail was added; the encoder
                // is built without a byte order mark.
                if (thumbCount > 0) {
                    System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(false);
                    XmlWriterSettings settings = new XmlWriterSettings();
                	settings.Indent = true;
                	settings.Encoding = encoding;
                	// Written at the temp root, outside the staged tree walked below, so it is
                	// added to the package only once.
                	using( XmlWriter writer = XmlWriter.Create(tempDir + @"\PageNumbers.xml", settings) )
                	{
                		// The declaration is written by hand as a processing instruction named
                		// xml.
                		writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");

                		writer.WriteStartElement("PageNumberMap");

                		// One Page per thumbnail: for three thumbnails, Index runs 0 to 2 and
                		// Folio 1 to 3, while WordCount, PageHeight and PageWidth are left empty.
                		for (int p = 0; p < thumbCount; p++)
                		{
                			int folio = p + 1;

                			writer.WriteStartElement("Page");

                			writer.WriteStartAttribute("Index");
                			writer.WriteString(p.ToString());
                			writer.WriteEndAttribute();

                			writer.WriteStartAttribute("Folio");
                			writer.WriteString(folio.ToString());
                			writer.WriteEndAttribute();

                			writer.WriteStartAttribute("WordCount");
                			writer.WriteString("");
                			writer.WriteEndAttribute();

                			writer.WriteStartAttribute("PageHeight");
                			writer.WriteString("");
                			writer.WriteEndAttribute();

                			writer.WriteStartAttribute("PageWidth");
                			writer.WriteString("");
                			writer.WriteEndAttribute();

                			writer.WriteEndElement();
                		}

                		writer.Flush();
                		writer.Close();
                	}

                    update.AddFile(tempDir + @"\PageNumbers.xml", @"Documents\1\Other\TORVALIX\PageNumbers.xml", "");
                }
            }

            //Add other assets
		    if (Directory.Exists(tempDir + @"\KNFB"))
            {
		        // Walks all of the staged tree, including the overlay and video XML indexes and
		        // every staged asset.
		        string[] torvalixContent = Directory.GetFiles(tempDir + @"\KNFB", "*", SearchOption.AllDirectories);
		        foreach (string filename in torvalixContent)
		        {
                    if (Path.GetFileName(filename).ToLower() == "thumbs.db")
                        continue;

		            // Package paths keep the path below the KNFB temp folder and put it under
		            // TORVALIX, beside the other parts. Each file's extension is registered so
		            // the package knows its content type.
		            int stringStart = (tempDir + @"\KNFB\").Length;
		            try
		            {
		                string filenamePart = filename.Substring(stringStart);
                        update.RegisterFileType(Path.GetExtension(filename).TrimStart('.'));
		                update.AddFile(filename, @"Documents\1\Other\TORVALIX\" + filenamePart, @"");
		            }
		            catch (Exception)
		            {
		            }
		        }
            }

            // Common types are registered even when no file of that kind was staged, so the parts
            // added above with no override still have a type.
            update.RegisterFileType("xml");
            update.RegisterFileType("jpg");
            update.RegisterFileType("jpeg");
            update.RegisterFileType("png");

			//if the package names are different, copy the package to the destination.
			if (!xpsFile.ToLower().Equals(destDir.ToLower() + destFileName.ToLower()))
			{
				File.Copy(xpsFile, destDir + destFileName, true);
            }
		}
		
		/// <summary>
		/// Adds one overlay entry for assetPath to OverlayContent.xml, creating the file on first
		/// use. Each entry gets the page and region from the asset, fixed scale and offset, and an
		/// ID equal to its position in the file.
		/// </summary>
		private void MapAssetToBlio(Asset theAsset, string assetPath) {
			string scaleX = "1";
			string scaleY = "1"; 
			string offsetX = "0.0";
			string offsetY = "0.0";

			uint pageIndex = 0;
			// TryParse leaves 0 when the text is missing or not a number; a 1-based "3" becomes
			// page 2, while both "0" and "1" become 0.
			uint.TryParse(theAsset.pageIndex, out pageIndex);
			if (pageIndex >= 1)
				pageIndex--;
			
			double xPos = 0;
			double yPos = 0;
			double.TryParse(theAsset.x, out xPos);
			double.TryParse(theAsset.y, out yPos);
			// Position and size are scaled by 4/3 and rounded: x 72 gives 96, and width 100 gives
			// 133.33, rounded to 133.
			xPos = System.Math.Round((xPos) * (4.0 / 3.0));
            yPos = System.Math.Round((yPos) * (4.0 / 3.0));
			
			double width = 0;
			double.TryParse(theAsset.width, out width);
            double displayWidth = System.Math.Round((width) * (4.0 / 3.0));
			
			double height = 0;
			double.TryParse(theAsset.height, out height);
            double displayHeight = System.Math.Round((height) * (4.0 / 3.0));

            string overlayID = "";
            
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(false);
            // The first entry creates the file; later entries load it and add to it, so the ID
            // stays in step with the number of entries.
            if (!File.Exists(tempDir + @"\KNFB\EnhancedContent\OverlayContent.xml"))
            {
                XmlWriterSettings settings = new XmlWriterSettings();
			    settings.Indent = true;
			    settings.Encoding = encoding;
			    
			    using( XmlWriter writer = XmlWriter.Create(tempDir + @"\KNFB\EnhancedContent\OverlayContent.xml", settings) )
                {
                    // The list and root elements are left open here; closing the writer ends them,
                    // so the file holds root, list and one entry.
                    writer.WriteProcessingInstruction("xml", "version=\"1.0\"");

                    writer.WriteStartElement("EnhancedOverlayinfos");
                    
                    writer.WriteStartElement("EnhancedOverlayinfoList");
                    
                    writer.WriteStartElement("EnhancedOverlayinfo");

                    writer.WriteStartAttribute("PageNo");
                    writer.WriteString(pageIndex.ToString());
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("DisplayRegionLeft");
                    writer.WriteString(xPos.ToString());
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("DisplayRegionTop");
                    writer.WriteString(yPos.ToString());
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("DisplayRegionWidth");
                    writer.WriteString(displayWidth.ToString());
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("DisplayRegionHeight");
                    writer.WriteString(displayHeight.ToString());
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("ContentScaleX");
                    writer.WriteString(scaleX);
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("ContentScaleY");
                    writer.WriteString(scaleY);
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("ContentOffsetX");
                    writer.WriteString(offsetX);
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("ContentOffsetY");
                    writer.WriteString(offsetY);
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("NavigateUri");
                    writer.WriteString(assetPath);
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("ControlType");
                    writer.WriteString("WebBrowser");
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("EnhancedOverlayinfoID");
                    // The first entry's ID is 0, which matches the count-based IDs given below.
                    writer.WriteString("0");
                    writer.WriteEndAttribute();
                    
                    writer.WriteStartAttribute("VisualState");
                    writer.WriteString("Visible");
                    writer.WriteEndAttribute();

                    writer.Flush();
                    writer.Close();
                }
            }
            else {
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities.
                doc.XmlResolver = null;
                doc.Load(tempDir + @"\KNFB\EnhancedContent\OverlayContent.xml");
                // The count is taken before the new entry is added, so with two entries present
                // the new one gets ID 2.
                overlayID = doc.GetElementsByTagName("EnhancedOverlayinfo").Count.ToString();

                XmlElement elem = doc.CreateElement("EnhancedOverlayinfo");

                XmlAttribute attr = doc.CreateAttribute("PageNo");
                attr.InnerText = pageIndex.ToString();
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("DisplayRegionLeft");
                attr.InnerText = xPos.ToString();
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("DisplayRegionTop");
                attr.InnerText = yPos.ToString();
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("DisplayRegionWidth");
                attr.InnerText = displayWidth.ToString();
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("DisplayRegionHeight");
                attr.InnerText = displayHeight.ToString();
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("ContentScaleX");
                attr.InnerText = scaleX;
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("ContentScaleY");
                attr.InnerText = scaleY;
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("ContentOffsetX");
                attr.InnerText = offsetX;
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("ContentOffsetY");
                attr.InnerText = offsetY;
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("NavigateUri");
                attr.InnerText = assetPath;
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("ControlType");
                attr.InnerText = "WebBrowser";
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("EnhancedOverlayinfoID");
                attr.InnerText = overlayID;
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("VisualState");
                attr.InnerText = "Visible";
                elem.Attributes.Append(attr);

                // The list element is the root's first child, since the file was first written
                // with that shape and whitespace is dropped on load.
                doc.DocumentElement.FirstChild.AppendChild(elem);


                XmlWriterSettings settings = new XmlWriterSettings();
                // The whole document is written back to the same path, replacing the file just
                // loaded.
                XmlTextWriter writer = new XmlTextWriter(tempDir + @"\KNFB\EnhancedContent\OverlayContent.xml", encoding);
                writer.Formatting = Formatting.Indented;
                doc.Save(writer);
                writer.Flush();
                writer.Close();
            }
		}

        /// <summary>
        /// Same as MapAssetToBlio, but writes VideoContent.xml entries with a page, region, video
        /// path, cover image path and count-based ID, and has no scale, offset or control type.
        /// </summary>
        private void MapVideoToBlio(Asset theAsset, string assetPath, string previewImage)
        {
            uint pageIndex = 0;
            // Same page rule as for overlays: "3" becomes 2, and text that is missing, "0" or "1"
            // gives 0.
            uint.TryParse(theAsset.pageIndex, out pageIndex);
            if (pageIndex >= 1)
                pageIndex--;

            double xPos = 0;
            double yPos = 0;
            double.TryParse(theAsset.x, out xPos);
            double.TryParse(theAsset.y, out yPos);
            // Same 4/3 scaling and rounding as the overlay entries, so video and overlay regions
            // line up on the page.
            xPos = System.Math.Round((xPos) * (4.0 / 3.0));
            yPos = System.Math.Round((yPos) * (4.0 / 3.0));

            double width = 0;
            double.TryParse(theAsset.width, out width);
            double displayWidth = System.Math.Round((width) * (4.0 / 3.0));

            double height = 0;
            double.TryParse(theAsset.height, out height);
            double displayHeight = System.Math.Round((height) * (4.0 / 3.0));

            string chapterID = "";

            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(false);
            // The first video creates the file with ID 0; each later one gets the count of entries
            // already present.
            if (!File.Exists(tempDir + @"\KNFB\EnhancedContent\VideoContent.xml"))
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = encoding;

                using (XmlWriter writer = XmlWriter.Create(tempDir + @"\KNFB\EnhancedContent\VideoContent.xml", settings))
                {
                    writer.WriteProcessingInstruction("xml", "version=\"1.0\"");

                    writer.WriteStartElement("Videoinfos");

                    writer.WriteStartElement("VideoinfosList");

                    writer.WriteStartElement("Videoinfo");

                    writer.WriteStartAttribute("Page");
                    writer.WriteString(pageIndex.ToString());
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("DisplayRegionLeft");
                    writer.WriteString(xPos.ToString());
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("DisplayRegionTop");
                    writer.WriteString(yPos.ToString());
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("DisplayRegionWidth");
                    writer.WriteString(displayWidth.ToString());
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("DisplayRegionHeight");
                    writer.WriteString(displayHeight.ToString());
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("NavigateUri");
                    writer.WriteString(assetPath);
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("VideoinfoID");
                    writer.WriteString("0");
                    writer.WriteEndAttribute();

                    writer.WriteStartAttribute("CoverImageUri");
                    writer.WriteString(previewImage);
                    writer.WriteEndAttribute();

                    writer.Flush();
                    writer.Close();
                }
            }
            else
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(tempDir + @"\KNFB\EnhancedContent\VideoContent.xml");
                // Counted before the append, so the IDs run 0, 1, 2 in the order the videos are
                // collected.
                chapterID = doc.GetElementsByTagName("Videoinfo").Count.ToString();

                XmlElement elem = doc.CreateElement("Videoinfo");

                XmlAttribute attr = doc.CreateAttribute("Page");
                attr.InnerText = pageIndex.ToString();
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("DisplayRegionLeft");
                attr.InnerText = xPos.ToString();
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("DisplayRegionTop");
                attr.InnerText = yPos.ToString();
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("DisplayRegionWidth");
                attr.InnerText = displayWidth.ToString();
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("DisplayRegionHeight");
                attr.InnerText = displayHeight.ToString();
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("NavigateUri");
                attr.InnerText = assetPath;
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("VideoinfoID");
                attr.InnerText = chapterID;
                elem.Attributes.Append(attr);

                attr = doc.CreateAttribute("CoverImageUri");
                attr.InnerText = previewImage;
                elem.Attributes.Append(attr);

                // The list element is the root's first child, as laid out when the file was first
                // written.
                doc.DocumentElement.FirstChild.AppendChild(elem);

                XmlWriterSettings settings = new XmlWriterSettings();
                XmlTextWriter writer = new XmlTextWriter(tempDir + @"\KNFB\EnhancedContent\VideoContent.xml", encoding);
                writer.Formatting = Formatting.Indented;
                doc.Save(writer);
                writer.Flush();
                writer.Close();
            }
        }
		
		/// <summary>
		/// Builds a fresh staging tree and returns 0, 9 if an old folder cannot be deleted, 7 if
		/// appDir has no Templates folder, or 10 if folder creation fails.
		/// </summary>
		private uint SetupBlioTempDir()
		{
		    // A leftover folder from an earlier run with the same process ID is removed first, so
		    // no stale assets or indexes carry over.
		    if (Directory.Exists(tempDir))
			{
				try {
					Directory.Delete(tempDir, true);
				} catch (Exception) {
					return 9; //temp directory already exists (old one could not be deleted)
				}
			}
			try
			{
				// Creating the deepest folders also creates tempDir and the folders above them.
				Directory.CreateDirectory(tempDir + @"\KNFB\EnhancedContent\VideoAssets");
				Directory.CreateDirectory(tempDir + @"\KNFB\EnhancedContent\OverlayAssets");

				// The Templates contents land in OverlayAssets, which is where CollectAssets
				// expects the slide and HTML viewer pages.
				if (Directory.Exists(appDir + "Templates"))
				{
                    //copy templates and delete directories we dont use
				    try
				    {
				        // An error while copying or pruning templates is printed but not returned,
				        // so setup can still report 0 with missing templates.
				        FileUtility.CopyDirectory(appDir + "Templates", tempDir + @"\KNFB\EnhancedContent\OverlayAssets", false);
				        if (Directory.Exists(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\ePub"))
				        {
				            Directory.Delete(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\ePub", true);
				        }
				        if (Directory.Exists(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Video"))
				        {
				            Directory.Delete(tempDir + @"\KNFB\EnhancedContent\OverlayAssets\Video", true);
				        }	                
				    }
				    catch (Exception e) {
                        Console.Error.WriteLine(e.Message);
				    }
				}
				else
				{
					// Returned from inside the try and not caught, so a missing Templates folder
					// gives 7 even though the staging folders now exist.
					return 7; //templates directory does not exist!
				}
			}
			catch (Exception)
			{
				return 10; //general error creating temp folder
			}
			
			return 0; //success!
		}
		
		/// <summary>
		/// Deletes the whole staging tree, including the page map written at its root; a missing
		/// folder is not an error.
		/// </summary>
		private void TearDownBlioTempDir()
		{
			if (Directory.Exists(tempDir))
			{
				Directory.Delete(tempDir, true);
			}
		}
		
		/// <summary>
		/// Copies source to target in 4096-byte blocks until Read returns 0; only the bytes
		/// actually read are written, so short reads are handled.
		/// </summary>
		private static void CopyStream(System.IO.Stream source, System.IO.Stream target)
		{
			const int bufSize = 0x1000;
			byte[] buf = new byte[bufSize];
			int bytesRead = 0;
			while ((bytesRead = source.Read(buf, 0, bufSize)) > 0)
				target.Write(buf, 0, bytesRead);
		}
	}
}
