/*
 * Bindable alarm entry with a title, description and image name. The image defaults to
 * location.png until a caller sets one, and the base constructor gives each instance an Id.
 */
namespace QUAVERIA.App.Portable.Models
{
    public class AlarmItem:BaseDataObject
    {
        private string title;
        public string Title {
            get { return title; }
            set { SetProperty(ref title, value); }
        }
        private string description;
        public string Description {
            get { return description; }
            set { SetProperty(ref description, value); }
        }
        private string imageSource = "location.png";
        public string ImageSource {
            get { return imageSource; }
            set { SetProperty(ref imageSource, value); }
        }

        public AlarmItem()
        {
        }
    }
}
