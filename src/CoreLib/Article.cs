/*
 * An article as the feed's JSON gives it: title, link, image path, publication date and byline.
 */
using System;

namespace CoreLib
{
    public class Article
    {
        public string Title { get; set; }
        public string Url { get; set; }
        public string FullImagePath { get; set; }
        public DateTime PublishedDate { get; set; }
        public string ByLine { get; set; }
    }
}
