/*
 * Wraps a QuickTime control to read a movie's natural size and poster frame. SetMovieFromFileURL
 * opens the file, and DisconnectMovie or Dispose sets the URL to null, which closes it.
 */
using System;
using System.Drawing;
using QTOControlLib;

namespace eBookPackageHelper
{
    /// <summary>
    /// A movie opened in QuickTime's control, for its natural size and poster frame.
    /// </summary>
    public class Video : IDisposable
    {
        private readonly QTControl control = new QTControl();

        public void SetMovieFromFileURL(string url)
        {
            control.URL = url;
        }

        /// <summary>
        /// Movie is null until a URL is set and after disconnecting, so these getters throw at
        /// those times.
        /// </summary>
        public float MovieWidth
        {
            get { return control.Movie.NaturalWidth; }
        }

        public float MovieHeight
        {
            get { return control.Movie.NaturalHeight; }
        }

        public Image MoviePoster
        {
            get { return control.Movie.PosterFrame; }
        }

        public void DisconnectMovie()
        {
            control.URL = null;
        }

        public void Dispose()
        {
            DisconnectMovie();
        }
    }
}
