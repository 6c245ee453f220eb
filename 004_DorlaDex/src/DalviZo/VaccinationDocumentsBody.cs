/*
 * Groups a horse uid, one vaccination and its image data list, all set through the constructor.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviZo
{
	public class VaccinationDocumentsBody
	{
		public Vaccination Vaccination;
		public int HorseUid;
		public List<ImageDataToSend> ImagesData;

		public VaccinationDocumentsBody(int horseUid, Vaccination vaccination, List<ImageDataToSend> imagesData)
		{
			HorseUid = horseUid;
			Vaccination = vaccination;
			ImagesData = imagesData;

		}
	}
}
