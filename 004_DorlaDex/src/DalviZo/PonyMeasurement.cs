using Newtonsoft.Json;

namespace DalviZo
{
    /// <summary>
    /// One pony measurement sent to /horse/{uid}/pony_measurement. The certificate travels as the
    /// "certificate_file" image part, not in the JSON.
    /// </summary>
    public class PonyMeasurement
    {
        [JsonProperty("height")]
        public double Height { get; set; }
        [JsonProperty("is_shoed")]
        public bool IsShoed { get; set; }
        [JsonProperty("dna_sampled")]
        public bool DnaSampled { get; set; }
        [JsonProperty("eadcmp_testing")]
        public bool EadcmpTesting { get; set; }
        [JsonProperty("x_ray_requested")]
        public bool XRayRequested { get; set; }
        [JsonProperty("sticker_number")]
        public string StickerNumber { get; set; }
        [JsonIgnore]
        public byte[] CertificateFile { get; set; }
    }
}
