using System.Collections.Generic;

namespace DravaRio
{
	// One currency or item delta attached to a tracking, ad or purchase call; a negative amount is spent.
	public class EconomyWrapper
	{
		public enum EconomyTypes
		{
			HardCurrency,
			SoftCurrency,
			Item
		}

		private EconomyWrapper(EconomyTypes type, string name, int amount)
		{
			Type = type;
			Name = name;
			Amount = amount;
		}

		public EconomyTypes Type { get; private set; }
		public string Name { get; private set; }
		public int Amount { get; private set; }

		public bool IsSpent
		{
			get { return Amount < 0; }
		}

		public static EconomyWrapper CreateHardCurrency(string name, int amount)
		{
			return new EconomyWrapper(EconomyTypes.HardCurrency, name, amount);
		}

		public static EconomyWrapper CreateSoftCurrency(string name, int amount)
		{
			return new EconomyWrapper(EconomyTypes.SoftCurrency, name, amount);
		}

		public static EconomyWrapper CreateItem(string name, int amount)
		{
			return new EconomyWrapper(EconomyTypes.Item, name, amount);
		}

		private string TypeKey
		{
			get
			{
				switch (Type)
				{
					case EconomyTypes.HardCurrency: return "hard";
					case EconomyTypes.SoftCurrency: return "soft";
					default: return "item";
				}
			}
		}

		public override string ToString()
		{
			return TypeKey + ":" + Name + ":" + Amount;
		}

		// "hard:gems:10,soft:credits:1000,item:cards:2" (empty for none)
		public static string Describe(List<EconomyWrapper> economy)
		{
			if (economy == null) return string.Empty;
			List<string> parts = new List<string>();
			foreach (EconomyWrapper e in economy)
			{
				if (e != null) parts.Add(e.ToString());
			}
			return string.Join(",", parts.ToArray());
		}
	}
}
