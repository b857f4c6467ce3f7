/*
 * Fills the eight on-screen shop slots with currency packs and shows or hides the shop.
 * SetBuyCurrency picks one of two groups of pack ids, depending on whether a promo window is
 * active. For each slot it positions the slot, finds the matching store pack and copies its name,
 * description and item id into the parallel arrays. ShowShop toggles the shop and moves the
 * currency display forward or back in depth.
 */
using UnityEngine;

[System.Serializable]
public class BuyCurrencyScript : MonoBehaviour {

	public GameObject[] spirits;
	public TextMesh[] spiritsName;
	public TextMesh[] spiritsDesc;
	public TextMesh log;
	public SpiritCurrencyScript spiritCurrencyScript;
	public string[] spiritsItemId;

	private string MCC;
	private string MNC;

	// Use this for initialization
	public void Start () {

	}

	// Update is called once per frame
	public void Update () {

	}

	public void SetBuyCurrency(){

		Soomla.Store.VirtualCurrencyPack currencyPack = null;

		string[] spiritsId = new string[] {
		"n_12rb", "n_24rb", "n_48rb", "n_60rb", "n_96rb", "n_120rb", "n_240rb", "n_600rb",
		"r_12rb", "r_24rb", "r_48rb", "r_60rb", "r_96rb", "r_120rb", "r_240rb", "r_600rb"
		};

		// The loop covers eight ids, starting at index 0 for the first group or 8 for the second.
		// Only the slot index v = i % 8 touches the arrays, so either group fills slots 0 to 7.
		int minSpirit = 8;
		int maxSpirit = 8;
		int i = 0;
		int j = 0;

		spiritsItemId = new string[8];

		int date = int.Parse(System.DateTime.Now.ToString("dd"));
		int month = int.Parse(System.DateTime.Now.ToString("MM"));
		int year = int.Parse(System.DateTime.Now.ToString("yy"));

		// promoIndex is 0 or 1 only inside a fixed window of days taken from the current local
		// date. Outside that window it stays -1.
		int promoIndex = -1;

		if(year == 15 && month == 7){
			if(date < 17){
				promoIndex = 0;
			}else if(date <= 21){
				promoIndex = 1;
			}
		}

		if(promoIndex > -1){
			log.gameObject.SetActive(true);
			log.text = (promoIndex == 0 ? "*Dapatkan ekstra 50% Spirits saat PROMO RAMADHAN" : "*Kamu mendapat ekstra 50% Spirits");
		}

		i += (promoIndex == 1 ? minSpirit : 0);

		while(i < maxSpirit + (promoIndex == 1 ? minSpirit : 0)){
				int v = i % 8;

				// Odd slots get their x sign flipped, which mirrors them into a second column.
				// Each call flips them again.
				if(v % 2 == 1){
					Vector3 flipPos = spirits[v].transform.position;
					flipPos.x = spirits[v].transform.position.x * -1;
					spirits[v].transform.position = flipPos;
				}

				Vector3 rowPos = spirits[v].transform.position;
				// Two slots share each row, with rows 2 units apart. For example, v = 5 gives y =
				// 4.2 - 2 * 2 = 0.2.
				rowPos.y = 4.2f - ((v/2) * 2);
				spirits[v].transform.position = rowPos;

				// The search stops at the first pack whose id matches. If none matches,
				// currencyPack keeps the last pack examined.
				for(j = 0; j < spiritsId.Length; j++){
					currencyPack = Soomla.Store.StoreInfo.CurrencyPacks[j];

					if(currencyPack.ItemId == spiritsId[i]){
						break;
					}
				}

				spiritsName[v].text = currencyPack.Name;
				spiritsDesc[v].text = currencyPack.Description;

				spiritsItemId[v] = currencyPack.ItemId;

				i++;
		}

	}

	public void ShowShop(bool isShow){

		this.gameObject.SetActive(isShow);

		// The shop shown puts the currency display at z = 7, and the shop hidden puts it at z =
		// 10.
		int tempPos = isShow ? 7 : 10 ; 

		Vector3 localPos = spiritCurrencyScript.transform.localPosition;
		localPos.z = tempPos;

		spiritCurrencyScript.transform.localPosition = localPos;

	}

}
