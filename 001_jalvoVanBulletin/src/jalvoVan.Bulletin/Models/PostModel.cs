/*
 * Bindable post state with no JSON attributes, covering display fields, layout height and read
 * tracking. Every property goes through Prism's SetProperty, which stores the value and raises
 * PropertyChanged only when the new value differs from the current one. AllPostData's setters, by
 * contrast, notify on every assignment.
 */
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class PostModel : BindableBase
    {
        /// <summary>
        /// Backing fields for the properties below; SetProperty takes each one by ref so it can
        /// compare the value and replace it.
        /// </summary>
        string image, shared, category, description, ending, floor, loacation, time, name;
        bool isDescription, isRead;
        /// <summary>
        /// ReadPostId and IsReadCount share their names and int types with the matching properties
        /// of PostreadAction.
        /// </summary>
        int cellHeight, readPostId, isReadCount;

        public string Image
        {
            get { return image; }
            set { SetProperty(ref image, value); }
        }
        public string Shared
        {
            get { return shared; }
            set { SetProperty(ref shared, value); }
        }
        public string Category
        {
            get { return category; }
            set { SetProperty(ref category, value); }
        }
        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }
        public string Ending
        {
            get { return ending; }
            set { SetProperty(ref ending, value); }
        }
        public bool IsDescription
        {
            get { return isDescription; }
            set { SetProperty(ref isDescription, value); }
        }
        public string Floor
        {
            get { return floor; }
            set { SetProperty(ref floor, value); }
        }
        public string Loacation
        {
            get { return loacation; }
            set { SetProperty(ref loacation, value); }
        }
        public string Time
        {
            get { return time; }
            set { SetProperty(ref time, value); }
        }
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }
        public int CellHeight
        {
            get { return cellHeight; }
            set { SetProperty(ref cellHeight, value); }
        }
        public int ReadPostId
        {
            get { return readPostId; }
            set { SetProperty(ref readPostId, value); }
        }
        public int IsReadCount
        {
            get { return isReadCount; }
            set { SetProperty(ref isReadCount, value); }
        }
        public bool IsRead
        {
            get { return isRead; }
            set { SetProperty(ref isRead, value); }
        }
    }
}
