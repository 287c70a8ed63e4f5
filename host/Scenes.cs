// The engine's part of the scenes: what the scene and prefab files would hold, built for each scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CALMENO;

public static class Scenes
{
	public const string strFirst = "0_Start";

	/// <summary>Each prefab loaded by name, "Name" or "Name:Class" where the class has another name.</summary>
	static readonly string[] arrPrefab = {
		"PopupMsg", "PopupSceneChanger", "PopupMenu", "PopupOption:pageOption", "PopupCardList", "PopupBook",
		"PopupTortureTool", "PopupTorture", "PopupGameOver", "PopupCongratulation:popupCongratulation",
		"PopupChallengeBattle", "PopupChallengeClear", "PopupDifficult", "PopupHeroUpgrade:PopupHeroUpgarde",
		"PopupRelicInven:popupRelicInven", "PopupQuest", "PopupRecipe", "PopupDungeonInfo", "PopupBattleInfo",
		"PopupCardAnimation", "PopupSuccession:PopupSuccessionMsg", "PopupAttend", "PopupCloudData",
		"PopupRebirthStore", "PopupBattleConfirm", "PopupDic", "TooltipScroll", "ActionCardItem:ActionCard",
		"CardItem:ScrollItemCard", "HeroUnit:Hero" };

	/// <summary>The map tiles and the roads each opens (r, l, u, d); "L" tiles stand at the grid's left edge, "R" at its right, 01 on the top row, 03 on the bottom.</summary>
	static readonly string[] arrTile = { "C01:lrd", "C02:lrud", "C03:lru", "L01:rd", "L02:rud", "L03:ru", "R01:ld", "R02:lud", "R03:lu" };

	public static void Register()
	{
		Engine.RegisterScene(strFirst, BuildStart);
		Engine.RegisterScene("1_Title", () => Scene(typeof(pageTitle)));
		Engine.RegisterScene("2_Defence", () => Scene(typeof(pageDefence), typeof(Shutter), typeof(BattleBackground)));
	}

	static void BuildStart()
	{
		GameObject go = new GameObject("BData");
		go.SetActive(false);
		BData data = go.AddComponent<BData>();
		JsonSerializerOptions opt = new JsonSerializerOptions { IncludeFields = true };
		foreach (FieldInfo f in typeof(BData).GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (typeof(ScriptableObject).IsAssignableFrom(f.FieldType))
				f.SetValue(data, JsonSerializer.Deserialize(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", f.FieldType.Name + ".json")), f.FieldType, opt));
		go.SetActive(true);

		go = new GameObject("ResourceMgr");
		go.SetActive(false);
		ResourceMgr res = go.AddComponent<ResourceMgr>();
		foreach (string s in arrPrefab)
		{
			string[] arr = s.Split(':');
			res.listEtcPrefab.Add(Prefab(arr[0], GameType(arr[arr.Length - 1]) ?? typeof(UIPage)));
		}
		foreach (string s in arrTile)
		{
			Area area = (Area)Prefab(s.Substring(0, 3), typeof(Area)).GetComponent(typeof(Area));
			foreach (char c in s.Substring(4))
				area.listWayPointDir.Add(c == 'r' ? new Vector2(1f, 0f) : c == 'l' ? new Vector2(-1f, 0f) : c == 'u' ? new Vector2(0f, 1f) : new Vector2(0f, -1f));
			Drop(area.scTempRoom.scArea);
			area.scTempRoom.scArea = area;
			res.listMap.Add(area.gameObject);
		}
		Placeholders(res);
		go.SetActive(true);

		Scene(typeof(GPGSMgr), typeof(Purchaser), typeof(pageStart));
	}

	/// <summary>Blank art for the getters that have no fallback for a missing name: each name the code asks them for.</summary>
	static void Placeholders(ResourceMgr res)
	{
		Add(res.listFont, new[] { "JKG-M_3", "TapTap", "GyeonggiBatang" });
		Add(res.listUnitController, BData.dictUnit.Values.Select(u => u.strController).Concat(BData.dictUnitSkin.Values.Select(u => u.strController))
			.SelectMany(s => new[] { s, s + "_UI" }));
		Add(res.listEquipment, BData.dictEquipment.Values.Select(e => e.strIcon));
		Add(res.listEventSprite, BData.dictEvent.Values.Select(e => e.strSprite).Append("eMonsterGate"));
		Add(res.listHeroUpgradeIcon, BData.dictHeroUpgrade.Values.Select(h => h.strSprite));
		Add(res.listBuffIcon, BData.dictBuff.Values.Select(b => b.strReplace.Replace("[", "").Replace("]", "")));
		Add(res.listQuestIcon, BData.dictQuest.Values.SelectMany(q => q.listMax.Select(n => q.eType + "_" + n)));
		Add(res.listRelicSprite, BData.dictRelic.Keys.Select(k => k.ToString()));
		Add(res.listPowerSprite, BData.dictPower.Keys.Select(k => k.ToString()));
		Add(res.listChallengeBattle, BData.dictChallengeBattle.Keys.Select(k => k.ToString()));
		Add(res.listTortureTool, BData.dictTortureTool.Keys.Select(k => k.ToString()));
		Add(res.listRebirthStoreIcon, BData.dictRebirthStore.Keys.Concat(BData.dictRebirthStorePack.Keys).Select(k => k.ToString())
			.Concat(BData.dictWorld.Keys.Select(k => k + "Icon")));
	}

	static void Add<T>(List<T> list, IEnumerable<string> names) where T : UnityEngine.Object, new()
	{
		foreach (string s in names)
			if (s != null)
				list.Add(new T { name = s });
	}

	/// <summary>
	/// The recipe rows stand in the recipe book's prefab and in the defence page's modification lists, one for each recipe:
	/// the result and one slot for each material it takes.
	/// </summary>
	static void Recipes(List<ScrollItemMonsterSpecialModi> listMonster, Component monsterPanel, List<ScrollItemRoomSpecialModi> listRoom, Component roomPanel)
	{
		foreach (UnitData data in BData.listSpecialModiMonster)
		{
			ScrollItemMonsterSpecialModi row = Item(listMonster, monsterPanel, "listMonsterRecipeItem");
			row.itemMain.sUnitID = data.sID;
			foreach (KeyValuePair<short, int> kv in data.dictRecipe)
				for (int i = 0; i < kv.Value; i++)
					Item(row.listMaterialItem, row, "listMaterialItem").sUnitID = kv.Key;
		}
		foreach (RoomData data in BData.listSpeialModiRoom)
		{
			ScrollItemRoomSpecialModi row = Item(listRoom, roomPanel, "listRoomRecipeItem");
			row.itemMain.strRoomKey = data.eRoomKey.ToString();
			foreach (KeyValuePair<RoomKey, int> kv in data.dictRecipe)
				for (int i = 0; i < kv.Value; i++)
					Item(row.listMaterialItem, row, "listMaterialItem").strRoomKey = kv.Key.ToString();
		}
	}

	static T Item<T>(List<T> list, Component owner, string strName) where T : Component
	{
		T item = Child(owner.transform, strName, true).AddComponent<T>();
		list.Add(item);
		return item;
	}

	static Type GameType(string strName)
	{
		return typeof(BData).Assembly.GetType(strName);
	}

	static GameObject Prefab(string strName, Type type)
	{
		GameObject go = Engine.CreatePrefab(strName);
		if (go.AddComponent(type) is PopupRecipe popup)
			Recipes(popup.listMonsterRecipeItem, popup.goMonRecipePanel.transform, popup.listRoomRecipeItem, popup.goRoomRecipePanel.transform);
		Templates(go, 0);
		return go;
	}

	/// <summary>A scene's EventSystem and its objects, one for each type, with their templates set before they wake.</summary>
	static void Scene(params Type[] arrType)
	{
		new GameObject("EventSystem").AddComponent<EventSystem>();
		foreach (Type type in arrType)
		{
			GameObject go = new GameObject(type.Name);
			go.SetActive(false);
			if (go.AddComponent(type) is pageDefence page)
				Recipes(page.listSpecialMonsterModiList, page.goUIMonsterSpecialModiList.transform, page.listSpecialModiList, page.goUIRoomSpecialModiList.transform);
			Templates(go, 0);
			go.SetActive(true);
		}
	}

	/// <summary>
	/// As the inspector data would hold it: every empty serialized List of a component type, on the game's components
	/// under go, gets what Slots says (by default its one template), each a child carrying that component.
	/// </summary>
	static void Templates(GameObject go, int nDepth)
	{
		foreach (Component c in go.GetComponentsInChildren<Component>(true))
		{
			Hold(c);
			if (c.GetType().Assembly != typeof(BData).Assembly)
				continue;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				if (!f.FieldType.IsGenericType || f.FieldType.GetGenericTypeDefinition() != typeof(List<>) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
					continue;
				IList list = (IList)f.GetValue(c);
				string strKey = f.DeclaringType.Name + "." + f.Name;
				Type t = strKey == "pageDefence.listMonsterPool" ? typeof(Monster) : f.FieldType.GetGenericArguments()[0];
				if (list == null || list.Count > 0 || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract || nDepth > 2)
					continue;
				int nSlots = Slots(strKey);
				for (int i = nSlots < 0 ? 1 : nSlots; i > 0; i--)
				{
					GameObject goItem = Child(Panel(c, strKey), f.Name, nSlots > 0);
					list.Add(goItem.AddComponent(t));
					Templates(goItem, nDepth + 1);
				}
			}
		}
	}

	/// <summary>The panel a list's rows stand in, where that panel is shown and hidden apart from its page.</summary>
	static Transform Panel(Component c, string strKey)
	{
		switch (strKey)
		{
			case "PopupRebirthStore.listDetailCards": return ((PopupRebirthStore)c).goPackDetail.transform;
			case "PopupRebirthStore.listSelectCard": return ((PopupRebirthStore)c).goUnlockCardSelect.transform;
			case "PopupRebirthStore.listConfirmCard": return ((PopupRebirthStore)c).goBuyConfirmPanel.transform;
			case "pageDefence.listSkillCngItem": return ((pageDefence)c).goUIUnitSkillChange.transform;
			case "ActionTreeCanvas.listActionCardD1": return ((ActionTreeCanvas)c).cvTree1.transform;
			case "ActionTreeCanvas.listActionCardD2": return ((ActionTreeCanvas)c).cvTree2.transform;
			case "ActionTreeCanvas.listActionCardD3": return ((ActionTreeCanvas)c).cvTree3.transform;
			case "ActionTreeCanvas.listActionCardD4": return ((ActionTreeCanvas)c).cvTree4.transform;
			default: return c.transform;
		}
	}

	/// <summary>What the objects hold beyond what their fields name.</summary>
	static void Hold(Component c)
	{
		FieldInfo fRect = c.GetType().GetField("rtTransform");
		if (fRect != null && fRect.GetValue(c) is RectTransform rt && rt != c.transform && c.transform is RectTransform)
		{
			// A card's rtTransform is its own (ActionCard, ScrollItemCard, ScrollItemPlayerMonster, ScrollItemHeroUpgrade).
			Drop(rt);
			fRect.SetValue(c, c.transform);
		}
		if (c is ScrollItemCard && c.gameObject.name == "listShowCard" && c.GetComponent<CanvasGroup>() == null)
			c.gameObject.AddComponent<CanvasGroup>();	// a shown card fades through its group (CombineAnimation)
		if (c is Toggle && c.transform.Find("On") == null)
		{
			// A switch shows its state through its children "On" and "pointer" (pageOption).
			Child(c.transform, "On", true).AddComponent<Image>();
			Child(c.transform, "pointer", true);
		}
		else if (c is ScrollItemCard card && card.imgMonEquipment != null && card.imgMonEquipment.GetComponent<Button>() == null)
			card.imgMonEquipment.gameObject.AddComponent<Button>();	// the equipment icon is its button
		else if (c is PopupDic dic)
			dic.itemDetail.transform.SetParent(dic.goDetail.transform, false);	// the detail card stands in its panel
		else if (c is ActionTreeCanvas tree)
		{
			// Each row's cards stand in its canvas: the near row's group takes taps, the farther rows are previews that take none.
			Drop(tree.cgTree1);
			tree.cgTree1 = tree.cvTree1.gameObject.AddComponent<CanvasGroup>();
			foreach (Canvas cv in new[] { tree.cvTree2, tree.cvTree3, tree.cvTree4 })
				cv.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
		}
		else if (c is PopupCloudData cloud)
			cloud.textPreload.transform.SetParent(cloud.btnPreload.transform, false);	// the button's label
		else if (c is pageDefence page)
			foreach (Transform tr in new[] { page.trYT, page.trYM, page.trYB })
				tr.position = new Vector3(365f, 0f, 0f);	// heroes come from the right: the spawn markers stand past the entrance (x 274.7)
		else if (c is BattleText text && c.GetComponent<TextMesh>() == null)
		{
			// The damage number is the text on the object itself, drawn by the renderer its TextMesh brings.
			Drop(text.damageTxt);
			text.damageTxt = c.gameObject.AddComponent<TextMesh>();
		}
		else if (c is Unit unit)
		{
			// The area a unit stands in is set when it is placed, not in the prefab.
			Drop(unit.nowArea);
			unit.nowArea = null;
		}
	}

	static GameObject Child(Transform tr, string strName, bool bActive)
	{
		GameObject go = new GameObject(strName);
		go.SetActive(bActive);
		go.transform.SetParent(tr, false);
		return go;
	}

	/// <summary>Takes an object the inspector stand-in made out of the scene or prefab.</summary>
	static void Drop(Component c)
	{
		if (c == null)
			return;
		c.gameObject.SetActive(false);
		c.transform.SetParent(null, false);
		UnityEngine.Object.Destroy(c.gameObject);
	}

	/// <summary>
	/// What a list holds in the scene: by default (-1) one template, hidden, that its pool reuses or clones;
	/// else that many slots, shown (fixed sets, and the event rows that hide a child instead of themselves);
	/// none in the lists the code fills at run time.
	/// </summary>
	static int Slots(string strKey)
	{
		switch (strKey)
		{
			case "pageDefence.listPower": return BData.dictMawang.Values.Max(m => m.listPower.Count);
			case "PopupAttend.listItem": return 14;
			case "PopupRebirthStore.listCategoryImg": case "PopupRebirthStore.listDetailCateImg": return 3;
			case "ScrollItemCard.listGradeStar": case "DicItem.listGradeStar": return 6;
			case "pageDefence.listEventItem": return 1;
			case "pageDefence.listSkillCngItem": return 6;
			case "pageDefence.listAllUnit": case "pageDefence.listAllMonster": case "pageDefence.listAllHero": case "pageDefence.listDeadMonster":
			case "pageDefence.listPortal": case "pageDefence.listSeleCngItem": case "pageDefence.listSeleRemoveItem":
			case "Room.listMonster": case "Room.listHero": return 0;
			default: return -1;
		}
	}
}
