using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.Generic;

namespace jalvoVan.Services.Models
{
    /// <summary>
    /// Report issue category list model.
    /// </summary>
    public class ReportIssueCategoryListModel:BindableBase
    {
        /// <summary>
        /// Gets or sets the name of the service.
        /// </summary>
        /// <value>The name of the service.</value>
        [JsonProperty(PropertyName = "serviceName")]
        public string ServiceName { get; set; }
        /// <summary>
        /// Gets or sets the category id.
        /// </summary>
        /// <value>The category id.</value>
        [JsonProperty(PropertyName = "categoryId")]
        public int CategoryId { get; set; }

        /// <summary>
        /// Holds the string "#252525" until a caller sets it. The setter always raises
        /// PropertyChanged, even when the new value equals the old one.
        /// </summary>
        private string selectedColor= "#252525";
        public string SelectedColor
        {
            get { return selectedColor; }
            set
            {
                selectedColor = value;
                RaisePropertyChanged("SelectedColor");
            }

        }
        /// <summary>
        /// Starts as the named color "Transparent". The setter notifies on every assignment.
        /// </summary>
        private string selectedOneTabColor = "Transparent";
        public string SelectedOneTabColor
        {
            get { return selectedOneTabColor; }
            set
            {
                selectedOneTabColor = value;
                RaisePropertyChanged("SelectedOneTabColor");
            }
        }

        /// <summary>
        /// Defaults to false. Like the color properties, it has no JsonProperty, so Json.NET uses
        /// the member name if that key appears.
        /// </summary>
        private bool isEditIssue;

        public bool IsEditIssue
        {
            get { return isEditIssue; }
            set {
                isEditIssue = value;
                RaisePropertyChanged("IsEditIssue");
            }
        }

    }

    /// <summary>
    /// The same code, data and message envelope as the other responses here. The list property is a
    /// lowercase data, mapped to the "data" key, and a missing key leaves it null.
    /// </summary>
    public class CategoriesResponse:BindableBase
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        [JsonProperty(PropertyName = "data")]
        public List<ReportIssueCategoryListModel> data { get; set; }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Response of category list.
    /// </summary>
    public class ResponseOfCategoryList : BindableBase
    {
        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>The response.</value>
        [JsonProperty(PropertyName = "response")]
        public CategoriesResponse Response { get; set; }
    }

    /// <summary>
    /// Report issue list model.
    /// </summary>
    public class ReportIssueListModel : BindableBase
    {
        private double _heightRequestOfImage;
        private bool _isVisibleDescription;

        /// <summary>
        /// A client-side flag with no JsonProperty and no change notification. The view sees a
        /// change only when it rereads the item.
        /// </summary>
        public bool ShowShimmer { get; set; }

        /// <summary>
        /// Gets or sets the service location.
        /// </summary>
        /// <value>The service location.</value>
        [JsonProperty(PropertyName = "serviceLocation")]
        public string ServiceLocation { get; set; }

        /// <summary>
        /// Gets or sets the issue id.
        /// </summary>
        /// <value>The issue id.</value>
        [JsonProperty(PropertyName = "issueId")]
        public int IssueId { get; set; }

        /// <summary>
        /// Gets or sets the issue status desc.
        /// </summary>
        /// <value>The issue status desc.</value>
        [JsonProperty(PropertyName = "issueStatusDesc")]
        public List<string> IssueStatusDesc { get; set; }

        /// <summary>
        /// Gets or sets the status show.
        /// </summary>
        /// <value>The status show.</value>
        [JsonProperty(PropertyName = "statusShow")]
        public string StatusShow { get; set; }

        /// <summary>
        /// Gets or sets the issue image.
        /// </summary>
        /// <value>The issue image.</value>
        [JsonProperty(PropertyName = "issueImage")]
        public string IssueImage { get; set; }

        /// <summary>
        /// Gets or sets the reported by.
        /// </summary>
        /// <value>The reported by.</value>
        [JsonProperty(PropertyName = "reportedBy")]
        public string ReportedBy { get; set; }

        /// <summary>
        /// Gets or sets the issue status.
        /// </summary>
        /// <value>The issue status.</value>
        [JsonProperty(PropertyName = "issueStatus")]
        public string IssueStatus { get; set; }
        /// <summary>
        /// Gets or sets the reported through.
        /// </summary>
        /// <value>The reported through.</value>
        [JsonProperty(PropertyName = "reportedThrough")]
        public string ReportedThrough { get; set; }
        /// <summary>
        /// Gets or sets the date of the created.
        /// </summary>
        /// <value>The date of the created.</value>
        [JsonProperty(PropertyName = "createdDate")]
        public string CreatedDate { get; set; }
        /// <summary>
        /// Gets or sets the issue title.
        /// </summary>
        /// <value>The issue title.</value>
        [JsonProperty(PropertyName = "issueTitle")]
        public string IssueTitle { get; set; }

        /// <summary>
        /// Gets or sets the vendor service id.
        /// </summary>
        /// <value>The vendor service id.</value>
        [JsonProperty(PropertyName = "vendorServiceId")]
        public string VendorServiceId { get; set; }
        /// <summary>
        /// Gets or sets the issue description.
        /// </summary>
        /// <value>The issue description.</value>
        [JsonProperty(PropertyName = "issueDescription")]
        public string IssueDescription { get; set; }

        /// <summary>
        /// Gets or sets the asset id.
        /// </summary>
        /// <value>The asset id.</value>
        [JsonProperty(PropertyName = "assetId")]
        public string AssetId { get; set; }

        /// <summary>
        /// Gets or sets the name of the task.
        /// </summary>
        /// <value>The name of the task.</value>
        [JsonProperty(PropertyName = "taskName")]
        public string TaskName { get; set; }

        /// <summary>
        /// Gets or sets the task id.
        /// </summary>
        /// <value>The task id.</value>
        [JsonProperty(PropertyName = "taskId")]
        public string TaskId { get; set; }

		/// <summary>
		/// Gets or sets the request id.
		/// </summary>
		/// <value>The request id.</value>
		[JsonProperty(PropertyName = "requestId")]
		public string RequestId { get; set; }

        /// <summary>
        /// Gets or sets the issue type (the service request option it was reported under).
        /// </summary>
        [JsonProperty(PropertyName = "issueType")]
        public int IssueType { get; set; }

        /// <summary>
        /// Gets or sets the height of the request of image.
        /// </summary>
        /// <value>The height of the request of image.</value>
        public double HeightRequestOfImage
        {
            get => _heightRequestOfImage;
            // The passed value is kept only while IssueImage is null. An empty IssueImage forces
            // 0, and any other text forces 200 on UWP and 150 elsewhere. For example, setting 80
            // with an image on Android stores 150, while setting 80 with a null image stores 80.
            // IssueImage is read at the moment of assignment, so set it first, because changing it
            // later does not recompute the height. A string of spaces counts as an image.
            set
            {
                _heightRequestOfImage = value;
                if (IssueImage == "")
                {
                    _heightRequestOfImage = 0;
                }
                else if (IssueImage != null)
                {
                    if (Xamarin.Forms.Device.RuntimePlatform == "UWP")
                    {
                        _heightRequestOfImage = 200;
                    }
                    else
                    {
                        _heightRequestOfImage = 150;
                    }
                }
                // Raised after every assignment, even when the stored height is the same as
                // before.
                RaisePropertyChanged("HeightRequestOfImage");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible description.
        /// </summary>
        /// <value><c>true</c> if this instance is visible description; otherwise, <c>false</c>.</value>
        public bool IsVisibleDescription
        {
            get => _isVisibleDescription;
            // The assigned value is discarded. The result is true exactly when IssueDescription is
            // neither null nor empty at the moment of assignment, so setting false with a
            // description of "x" stores true. Assign it after IssueDescription, since a later
            // change to the description is not reflected.
            set
            {
                _isVisibleDescription = value;
                if (!string.IsNullOrEmpty(IssueDescription))
                {
                    _isVisibleDescription = true;
                }
                else
                {
                    _isVisibleDescription = false;
                }
                RaisePropertyChanged("IsVisibleDescription");
            }
        }
    }

    /// <summary>
    /// The envelope for the issue list. The "data" key maps to ReportIssuesListData, which stays
    /// null when the key is absent.
    /// </summary>
    public class ResponseOfReportIssuesList:BindableBase
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        [JsonProperty(PropertyName = "data")]
        public List<ReportIssueListModel> ReportIssuesListData { get; set; }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Issue list of user.
    /// </summary>
    public class IssueListOfUser : BindableBase
    {
        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>The response.</value>
        [JsonProperty(PropertyName = "response")]
        public ResponseOfReportIssuesList Response { get; set; }
    }

    /// <summary>
    /// Task details.
    /// </summary>
    public class TaskDetails:BindableBase
    {
        /// <summary>
        /// Gets or sets the type of the issue.
        /// </summary>
        /// <value>The type of the issue.</value>
        [JsonProperty(PropertyName = "issueType")]
        public int IssueType { get; set; }

        /// <summary>
        /// Gets or sets the asset id.
        /// </summary>
        /// <value>The asset id.</value>
        [JsonProperty(PropertyName = "assetId")]
        public string AssetId { get; set; }

        /// <summary>
        /// Gets or sets the name of the asset.
        /// </summary>
        /// <value>The name of the asset.</value>
        [JsonProperty(PropertyName = "assetName")]
        public string AssetName { get; set; }

        /// <summary>
        /// Gets or sets the name of the task.
        /// </summary>
        /// <value>The name of the task.</value>
        [JsonProperty(PropertyName = "taskName")]
        public string TaskName { get; set; }
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the task identifier.
        /// </summary>
        /// <value>The task identifier.</value>
        [JsonProperty(PropertyName = "taskId")]
        public string TaskId { get; set; }

        /// <summary>
        /// The same defaults and always-notify setters as in ReportIssueCategoryListModel, so both
        /// kinds of item start with the same look.
        /// </summary>
        private string selectedColor = "#252525";
        public string SelectedColor
        {
            get { return selectedColor; }
            set
            {
                selectedColor = value;
                RaisePropertyChanged("SelectedColor");
            }

        }
        private string selectedOneTabColor = "Transparent";
        public string SelectedOneTabColor
        {
            get { return selectedOneTabColor; }
            set
            {
                selectedOneTabColor = value;
                RaisePropertyChanged("SelectedOneTabColor");
            }
        }

        private bool isEditIssue;

        public bool IsEditIssue
        {
            get { return isEditIssue; }
            set
            {
                isEditIssue = value;
                RaisePropertyChanged("IsEditIssue");
            }
        }


        /// <summary>
        /// Defaults to false. The setter raises PropertyChanged on every assignment, including when
        /// the value does not change.
        /// </summary>
        private bool _IsSelected;

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }

        }

    }

    /// <summary>
    /// Response of task.
    /// </summary>
    public class ResponseOfTasks : BindableBase
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        [JsonProperty(PropertyName = "data")]
        public List<TaskDetails> Data { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Report issue task list model.
    /// </summary>
    public class ReportIssueTaskListModel : BindableBase
    {
        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>The response.</value>
        [JsonProperty(PropertyName = "response")]
        public ResponseOfTasks ResponseOfTasks { get; set; }
    }

    /// <summary>
    /// Report issue service options model.
    /// </summary>
    public class ReportIssueServiceOptionsModel:BindableBase
    {
        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>The response.</value>
        [JsonProperty(PropertyName="response")]
        public ReportIssueServiceOptionsDataModel ResponseServiceOptionsTasks { get; set; }
    }
}
