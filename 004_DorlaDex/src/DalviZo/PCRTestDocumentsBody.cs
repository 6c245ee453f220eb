using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviZo
{
	/// <summary>
	/// PCR test upload: the JSON part names the horse and the test date, the images go as parts of
	/// their own.
	/// </summary>
	public class PCRTestDocumentsBody
	{
		[JsonProperty("horse_uid")]
		public int horseUid;
		[JsonProperty("test_date")]
		public DateTime TestDate;
		[JsonIgnore]
		public List<ImageDataToSend> ImagesData;

		public PCRTestDocumentsBody(int horseUid, DateTime testDate, List<ImageDataToSend> imagesData)
		{
			this.horseUid = horseUid;
			TestDate = testDate;
			ImagesData = imagesData;
		}
	}
}
