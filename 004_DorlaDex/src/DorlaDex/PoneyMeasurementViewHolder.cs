/*
 * Holds one horse's name, age, birth date, identifier, shoeing, height, sticker serial, test flags
 * and passport sticker bytes as plain settable properties with no logic.
 */
using System;

namespace DorlaDex {
	public class PoneyMeasurementViewHolder {
		public string HorseName { get; set; }
		public int HorseAge { get; set; }
		public DateTime HorseDateOfBirth { get; set; }
		public int HorseUid { get; set; }
		public bool IsShoed { get; set; }
		public double Height { get; set; }
		public string StickerSerialNumber { get; set; }
		public bool DNASampled { get; set; }
		public bool EADCMPTesting { get; set; }
		public bool XRayRequested { get; set; }
		public byte[] PasseportSticker { get; set; }
	}
}
