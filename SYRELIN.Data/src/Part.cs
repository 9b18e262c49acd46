using System;

namespace SYRELIN.Data
{
	/// <summary>
	/// A stock item with its price, count and where it can be bought.
	/// </summary>
	[Serializable]
	public class Part
	{
		/// <summary>
		/// Set once per instance from a new GUID, so two parts with identical details still get
		/// different Ids; readonly means only the initializer sets it.
		/// </summary>
		public readonly string Id = Guid.NewGuid().ToString();

		public string Category { get; set; }

		public double Price { get; set; }

		public int Quantity { get; set; }

		public string Name { get; set; }

		public string PartNumber { get; set; }

		public string SerialNumber { get; set; }

		public string Source { get; set; }

		public string AlternateSource { get; set; }

		public string Comments { get; set; }

		public DateTime LastPurchased { get; set; }

		/// <summary>
		/// Private, leaving the public constructor as the only way for outside code to create a
		/// part.
		/// </summary>
		private Part()
		{
		}

		/// <summary>
		///		What it is, the category, how much they paid, when they bought it.
		/// </summary>
		/// <param name="category"> Category like socket bolt, seal, gasket </param>
		/// <param name="price"> price, U.S dollars. </param>
		/// <param name="quantity"> quantity acquired </param>
		/// <param name="name"> Part name </param>
		/// <param name="partNumber"> Nominal Manufacturer Number </param>
		/// <param name="serialNumber"> Serial number </param>
		/// <param name="source"> Description of where available </param>
		/// <param name="alternateSource"> Description of alternative source </param>
		/// <param name="comments"> Free-form comments </param>
		/// <param name="lastPurchased"> Date of the last purchase </param>
		public Part(
			string category,
			double price,
			int quantity,
			string name,
			string partNumber,
			string serialNumber,
			string source,
			string alternateSource,
			string comments,
			DateTime lastPurchased)
		{
			// Values are stored without checks, so a negative price or quantity and null strings
			// are accepted.
			Category = category;
			Price = price;
			Quantity = quantity;
			Name = name;
			PartNumber = partNumber;
			SerialNumber = serialNumber;
			Source = source;
			AlternateSource = alternateSource;
			Comments = comments;
			LastPurchased = lastPurchased;
		}
	}
}
