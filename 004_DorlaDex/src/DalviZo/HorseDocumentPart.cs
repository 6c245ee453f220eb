using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalviZo
{
    /// <summary>
    /// One page (file) of a horse document. JSON keys: horse_document_part_uid, horse_uid, url,
    /// doc_name, doc_extension, doc_mime_type, document_extension, document_mime_type (extensions
    /// upper case, e.g. "PDF"), comment, has_access, status ("refused" or another text),
    /// is_uploadable, is_uploaded, horse_identity_gender (HorseIdentityGender keys: genderCodeUid,
    /// genderCode, label, isRequired, isFull).
    /// </summary>
    public class HorseDocumentPart
    {
        /// <summary>
        /// Loading is set before the bytes are read, Uploading while they go out, Uploaded once all
        /// are sent and Finished when the server has answered.
        /// </summary>
        public enum DocumentUploadStatus
        {
            None,
            Loading,
            Uploading,
            Uploaded,
            Finished
        }

        [JsonProperty("horse_document_part_uid")]
        public int? HorseDocumentPartUid { get; set; }
        [JsonProperty("horse_uid")]
        public int HorseUid { get; set; }
        /// <summary>
        /// Absolute download URL; also the key of the downloaded bytes in DataManager.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("doc_name")]
        public string DocName { get; set; }
        [JsonProperty("doc_extension")]
        public string DocExtension { get; set; }
        [JsonProperty("doc_mime_type")]
        public string DocMimeType { get; set; }
        /// <summary>
        /// The extension and MIME type the viewer goes by.
        /// </summary>
        [JsonProperty("document_extension")]
        public string DocumentExtension { get; set; }
        [JsonProperty("document_mime_type")]
        public string DocumentMimeType { get; set; }
        [JsonProperty("comment")]
        public string Comment { get; set; }
        [JsonProperty("has_access")]
        public bool HasAccess { get; set; }
        [JsonProperty("is_uploadable")]
        public bool IsUploadable { get; set; }
        [JsonProperty("is_uploaded")]
        public bool IsUploaded { get; set; }

        [JsonProperty("status")]
        private string StatusKey { get; set; }

        [JsonIgnore]
        public DocumentPartStatus Status => StatusKey == "refused" ? DocumentPartStatus.Refused : DocumentPartStatus.Unknown;

        [JsonIgnore]
        public HorseIdentityGender HorseIdentityGender { get; set; }

        [JsonProperty("horse_identity_gender")]
        private JObject HorseIdentityGenderJson
        {
            set => HorseIdentityGender = value == null ? null : new HorseIdentityGender(value);
        }

        /// <summary>
        /// The document this part belongs to; not serialized, as it points back up.
        /// </summary>
        [JsonIgnore]
        public HorseDocument HorseDocument { get; set; }

        [JsonIgnore]
        public DocumentUploadStatus UploadStatus { get; set; }

        /// <summary>
        /// Fraction sent, from 0 to 1.
        /// </summary>
        [JsonIgnore]
        public float UploadProgress { get; set; }

        [JsonIgnore]
        public bool IsUploading => UploadStatus == DocumentUploadStatus.Loading || UploadStatus == DocumentUploadStatus.Uploading || UploadStatus == DocumentUploadStatus.Uploaded;
    }
}
