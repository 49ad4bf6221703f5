/*
 * Keeps the player's item counts and turns drop table config into reward summaries. Init builds
 * the fragment-to-target lookup tables and the display ranks of reward types, then subscribes to
 * the server messages. SItems replaces the whole count table, and SItemChanged updates one entry,
 * raises itemChangedEvent and refreshes a compose hint. GetDropDetail adds up the fixed drops of a
 * table, plus its detail drops when every one of them is certain. GetDropDetailInfo turns such a
 * total into display rows ordered by rank. Init must run before any fragment lookup or row sort,
 * because those read the dictionaries it fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using packages.msg;
using cfg;
using Net;

public class ItemMgr : Singleton<ItemMgr>
{
    /// <summary>
    /// Full probability scale. A detail entry counts as certain only when its probability equals
    /// this value exactly.
    /// </summary>
    private const int MAX_PROBABILITY = 10000;
    private const int TXT_RANDOM_CARD_DESC = 517;
    /// <summary>
    /// Item id to held count, as last reported by the server. It is emptied when the session
    /// closes.
    /// </summary>
    private Dictionary<int, int> items = new Dictionary<int, int>();
    /// <summary>
    /// Both fragment maps are filled only by Init. They hold the fragment item id as key and the
    /// hero or equipment config id as value.
    /// </summary>
    private readonly Dictionary<int, int> mDicHeroFrag2HeroType = new Dictionary<int, int>();
    private readonly Dictionary<int, int> mDicEquipFrag2EquipType = new Dictionary<int, int>();
    /// <summary>
    /// Reward type to display rank, with mDicSort2Type as the reverse map. GetDropDetailInfo uses
    /// them to sort rows by rank and then restore the real type.
    /// </summary>
    private readonly Dictionary<int, int> mDicType2Sort = new Dictionary<int, int>();
    private readonly Dictionary<int, int> mDicSort2Type = new Dictionary<int, int>();

    public ItemMgr()
    {
    }

    public void Init()
    {
        mDicHeroFrag2HeroType.Clear();
        foreach (HeroCfg heroCfg in HeroCfg.GetAllList())
        {
            // Entries with no fragment id (zero or below) are skipped. If two configs share a
            // fragment id, the one listed later wins.
            if (heroCfg.heroFragId > 0)
            {
                mDicHeroFrag2HeroType[heroCfg.heroFragId] = heroCfg.id;
            }
        }

        mDicEquipFrag2EquipType.Clear();
        foreach (EquipmentCfg eqipCfg in EquipmentCfg.GetAllList())
        {
            if (eqipCfg.synthesisItemId > 0)
            {
                mDicEquipFrag2EquipType[eqipCfg.synthesisItemId] = eqipCfg.id;
            }
        }

        // Ranks start at 1 in the order written. For example, USE_TYPE_PROP_EXP gets 1,
        // USE_TYPE_PROP_GOLD gets 2 and USE_TYPE_PROP_WUZI gets 12. If two of these constants
        // share a value, the later rank overwrites the earlier one.
        int nextSort = 0;
        mDicType2Sort[ItemsCfg.USE_TYPE_PROP_EXP] = ++nextSort;
        mDicType2Sort[ItemsCfg.USE_TYPE_PROP_GOLD] = ++nextSort;
        mDicType2Sort[ItemsCfg.USE_TYPE_PROP_GEM] = ++nextSort;
        mDicType2Sort[ItemsCfg.USE_TYPE_PROP_FOOD] = ++nextSort;
        mDicType2Sort[ItemsCfg.USE_TYPE_PROP_NAILI] = ++nextSort;
        mDicType2Sort[ItemsCfg.USE_TYPE_PROP_TIANLINGSHI] = ++nextSort;
        mDicType2Sort[ItemsCfg.USE_TYPE_PROP_HUNLI] = ++nextSort;
        mDicType2Sort[ItemsCfg.TYPE_DROP_EQUIP] = ++nextSort;
        mDicType2Sort[ItemsCfg.TYPE_DROP_ITEM] = ++nextSort;
        mDicType2Sort[ItemsCfg.TYPE_DROP_HERO] = ++nextSort;
        mDicType2Sort[CommonDefine.REWARD_TYPE_RANDOM_CARD] = ++nextSort;
        mDicType2Sort[ItemsCfg.USE_TYPE_PROP_WUZI] = ++nextSort;
        // Builds the reverse map so that the sort key can be turned back into the real type after
        // sorting.
        foreach (KeyValuePair<int, int> kv in mDicType2Sort)
        {
            mDicSort2Type[kv.Value] = kv.Key;
        }

        // The handlers are added with +=, so each call to Init adds another subscription.
        SItemChanged.handler += OnSItemChanged;
        SItems.handler += OnSItems;
        SUseItem.handler += OnSUseItem;
        OnlineEvent.OnCloseSession += OnCloseSession;
    }

    private void OnCloseSession()
    {
        this.items.Clear();
    }

    private void OnSItems(SItems msg)
    {
        // The copy constructor takes a snapshot of the message's table instead of keeping a
        // reference to it.
        this.items = new Dictionary<int, int>(msg.items);
    }

    public int GetItemNum(int itemId)
    {
        // Items the server never reported read as 0.
        if (this.items.ContainsKey(itemId))
        {

            return this.items[itemId];
        }
        return 0;
    }

    private void OnSItemChanged(SItemChanged msg)
    {
        // The stored count is overwritten, not added to, so msg.num is the new total.
        this.items[msg.itemId] = msg.num;
        if (ItemEvent.itemChangedEvent != null)
        {
            ItemEvent.itemChangedEvent(msg.itemId, msg.num);
        }
        // Requires a config row for every changed item id. Type 3 refreshes the hero compose hint,
        // type 1 the equipment hint, and other types refresh nothing.
        ItemsCfg item = ItemsCfg.Get(msg.itemId);
        if (item.type == 3)
        {
            updateHeroComposeHint();
        }
        else if (item.type == 1)
        {
            updateEquipComposeHint();
        }
    }

    /// <summary>
    /// Sums the guaranteed rewards of one drop table into a DropDetail. An unknown table id returns
    /// an empty detail. Fixed drops add their value per type, or their value as a count per hero,
    /// item or equipment id. For example, two fixed gold drops of 100 give dropProps[gold] = 200.
    /// Types not listed in a switch are ignored.
    /// </summary>
    public DropDetail GetDropDetail(int dropTableId)
    {
        DropDetail result = new DropDetail();
        DropItemCfg dropItemCfg = DropItemCfg.Get(dropTableId);
        if (dropItemCfg == null)
        {
            return result;
        }
        foreach (FixDrop fixDrop in dropItemCfg.fixDrops)
        {
            int value = fixDrop.value;
            switch (fixDrop.dropType)
            {
                case ItemsCfg.USE_TYPE_PROP_GOLD:
                    UpdateDropDetailProps(result, fixDrop.dropType, value);
                    break;
                case ItemsCfg.USE_TYPE_PROP_FOOD:
                    UpdateDropDetailProps(result, fixDrop.dropType, value);
                    break;
                case ItemsCfg.USE_TYPE_PROP_GEM:
                    UpdateDropDetailProps(result, fixDrop.dropType, value);
                    break;
                case ItemsCfg.USE_TYPE_PROP_NAILI:
                    UpdateDropDetailProps(result, fixDrop.dropType, value);
                    break;
                case ItemsCfg.USE_TYPE_PROP_TIANLINGSHI:
                    UpdateDropDetailProps(result, fixDrop.dropType, value);
                    break;
                case ItemsCfg.USE_TYPE_PROP_EXP:
                    UpdateDropDetailProps(result, fixDrop.dropType, value);
                    break;
                case ItemsCfg.USE_TYPE_PROP_WUZI:
                    UpdateDropDetailProps(result, fixDrop.dropType, value);
                    break;
                case ItemsCfg.TYPE_DROP_HERO:
                    UpdateDropDetailHeroes(result, fixDrop.id, fixDrop.value);
                    break;
                case ItemsCfg.TYPE_DROP_ITEM:
                    UpdateDropDetailItems(result, fixDrop.id, fixDrop.value);
                    break;
                case ItemsCfg.TYPE_DROP_EQUIP:
                    UpdateDropDetailEquips(result, fixDrop.id, fixDrop.value);
                    break;
                default:
                    break;
            }
        }//end foreach fixDrop
        // Detail drops are only counted when relation is false and every entry equals
        // MAX_PROBABILITY. A single less certain entry, or relation set, drops them all and leaves
        // only the fixed drops. An empty detailIds list keeps the flag true, but the loop then
        // adds nothing.
        bool bAllSucess = true;
        if (!dropItemCfg.relation)
        {
            foreach (DropDetailInfo item in dropItemCfg.detailIds)
            {
                if (item.probability != MAX_PROBABILITY)
                {
                    bAllSucess = false;
                    break;
                }
            }
        }
        else
        {
            bAllSucess = false;
        }
        if (bAllSucess)
        {
            foreach (DropDetailInfo detailInfo in dropItemCfg.detailIds)
            {
                DropItemDetailCfg detailCfg = DropItemDetailCfg.Get(detailInfo.dropDetailId);
                // Only detail tables with exactly one sub-item are summed. Each result is
                // multiplied by dropNum. For example, gold with value 50 and dropNum 3 adds 150.
                // For heroes, items and equipment, the sub-item's value is the id and dropNum is
                // the count.
                if (detailCfg.subItems.Count == 1)
                {
                    foreach (DropInfo di in detailCfg.subItems)
                    {
                        int value = di.value;
                        switch (di.dropType)
                        {
                            case ItemsCfg.USE_TYPE_PROP_GOLD:
                                UpdateDropDetailProps(result, di.dropType, value * dropItemCfg.dropNum);
                                break;
                            case ItemsCfg.USE_TYPE_PROP_FOOD:
                                UpdateDropDetailProps(result, di.dropType, value * dropItemCfg.dropNum);
                                break;
                            case ItemsCfg.USE_TYPE_PROP_GEM:
                                UpdateDropDetailProps(result, di.dropType, value * dropItemCfg.dropNum);
                                break;
                            case ItemsCfg.USE_TYPE_PROP_NAILI:
                                UpdateDropDetailProps(result, di.dropType, value * dropItemCfg.dropNum);
                                break;
                            case ItemsCfg.USE_TYPE_PROP_TIANLINGSHI:
                                UpdateDropDetailProps(result, di.dropType, value * dropItemCfg.dropNum);
                                break;
                            case ItemsCfg.USE_TYPE_PROP_EXP:
                                UpdateDropDetailProps(result, di.dropType, value * dropItemCfg.dropNum);
                                break;
                            case ItemsCfg.TYPE_DROP_HERO:
                                UpdateDropDetailHeroes(result, value, dropItemCfg.dropNum);
                                break;
                            case ItemsCfg.TYPE_DROP_ITEM:
                                UpdateDropDetailItems(result, value, dropItemCfg.dropNum);
                                break;
                            case ItemsCfg.TYPE_DROP_EQUIP:
                                UpdateDropDetailEquips(result, value, dropItemCfg.dropNum);
                                break;
                            default:
                                break;
                        }
                        // Leaves after the first and only sub-item.
                        break;
                    }
                }
            }//end foreach detailInfo
        }//end if(bAllSucess)
        return result;
    }

    /// <summary>
    /// One display row of a reward. extra holds the config id for items, equipment and heroes,
    /// holds the quality for the random card row, and stays null for props.
    /// </summary>
    public sealed class ItemDescInfo
    {
        public string icon;
        public string desc;
        public string name;
        public int num;
        public int type;
        public System.Object extra;
    }

    /// <summary>
    /// Kinds of reward row (ItemDescInfo.type and the keys of DropDetail.dropProps): the drop types
    /// set above. COLLECTION_FRAG is the random card row, whose extra is a quality.
    /// </summary>
    public enum ItemType
    {
        CURRENCY = ItemsCfg.USE_TYPE_PROP_GEM,
        ITEM = ItemsCfg.TYPE_DROP_ITEM,
        HERO = ItemsCfg.TYPE_DROP_HERO,
        EQUIPMENT = ItemsCfg.TYPE_DROP_EQUIP,
        COLLECTION_FRAG = CommonDefine.REWARD_TYPE_RANDOM_CARD,
    }

    /// <summary>
    /// Fragment kinds of item, as held in ItemsCfg.type.
    /// </summary>
    public enum ItemSubType
    {
        FRAGNMENT = ItemsCfg.TYPE_EQUIP,
        HERO_STEP = ItemsCfg.TYPE_HERO,
    }

    /// <summary>
    /// Computes the guaranteed drops of the table and passes the table id along, so that the random
    /// card row can be added too.
    /// </summary>
    public List<ItemDescInfo> GetDropDetailInfo(int dropTableId)
    {
        DropDetail dropDetail = Singleton<ItemMgr>.Instance.GetDropDetail(dropTableId);
        return GetDropDetailInfo(dropTableId, dropDetail);
    }

    public List<ItemDescInfo> GetDropDetailInfo(DropDetail dropDetail)
    {
        // Passing 0 skips the drop table lookup, so no random card row is added.
        return GetDropDetailInfo(0, dropDetail);
    }


    /// <summary>
    /// Builds rows from items, equipment, props and heroes, then adds a random card row if the
    /// table asks for one. It finally sorts the rows by the rank set up in Init. Every row type
    /// must be a key in mDicType2Sort, or the lookup throws.
    /// </summary>
    public List<ItemDescInfo> GetDropDetailInfo(int dropTableId, DropDetail dropDetail)
    {
        List<ItemDescInfo> result = new List<ItemDescInfo>();

        if (dropDetail.dropItems.Count > 0)
        {
            foreach (KeyValuePair<int, int> p in dropDetail.dropItems)
            {
                ItemsCfg itemCfg = ItemsCfg.Get(p.Key);
                ItemDescInfo info = new ItemDescInfo();
                // The icon is written as "atlas/sprite", the format every non-prop row uses here.
                info.icon = itemCfg.iconAtlas + "/" + itemCfg.iconSprite;
                info.desc = " x " + p.Value;
                info.name = itemCfg.name;
                info.num = p.Value;
                info.type = ItemsCfg.TYPE_DROP_ITEM;
                info.extra = p.Key;
                result.Add(info);
            }
        }
        if (dropDetail.dropEquips.Count > 0)
        {
            foreach (KeyValuePair<int, int> p in dropDetail.dropEquips)
            {
                EquipmentCfg equipCfg = EquipmentCfg.Get(p.Key);
                // A drop that names a missing equipment config fails loudly and reports the table
                // id. This message shows 0 when the detail came without a table id.
                if (equipCfg == null)
                {
                    throw new System.Exception("no equip " + p.Key + " in drop table: " + dropTableId);
                }
                ItemDescInfo info = new ItemDescInfo();
                info.icon = equipCfg.atlas + "/" + equipCfg.picPath;
                info.desc = " x " + p.Value;
                info.name = equipCfg.name;
                info.num = p.Value;
                info.type = ItemsCfg.TYPE_DROP_EQUIP;
                info.extra = p.Key;
                result.Add(info);
            }
        }
        if (dropDetail.dropProps.Count > 0)
        {
            foreach (KeyValuePair<int, int> p in dropDetail.dropProps)
            {
                // Experience is never shown as a row.
                if (p.Key == ItemsCfg.USE_TYPE_PROP_EXP)
                {
                    continue;
                }
                string icon = string.Empty;
                string desc = string.Empty;
                string name = string.Empty;
                switch (p.Key)
                {
                    case ItemsCfg.USE_TYPE_PROP_GOLD:
                        icon = Consts.ICON_GOLD;
                        name = Utils.GetString(507);
                        break;
                    case ItemsCfg.USE_TYPE_PROP_FOOD:
                        icon = Consts.ICON_FOOD;
                        name = Utils.GetString(509);
                        break;
                    case ItemsCfg.USE_TYPE_PROP_GEM:
                        icon = Consts.ICON_GEM;
                        name = Utils.GetString(508);
                        break;
                    case ItemsCfg.USE_TYPE_PROP_EXP:
                        icon = Consts.REWARD_ICON_EXP;
                        name = Utils.GetString(511);
                        break;
                    case ItemsCfg.USE_TYPE_PROP_NAILI:
                        icon = Consts.REWARD_ICON_NAILI;
                        name = Utils.GetString(534);
                        break;
                    case ItemsCfg.USE_TYPE_PROP_HUNLI:
                        icon = Consts.ICON_REPU;
                        name = Utils.GetString(535);
                        break;
                    case ItemsCfg.USE_TYPE_PROP_TIANLINGSHI:
                        icon = Consts.ICON_HUNLI;
                        name = Utils.GetString(537);
                        break;
                    case ItemsCfg.USE_TYPE_PROP_WUZI:
                        icon = Consts.ICON_WUZI;
                        name = Utils.GetString(550);
                        break;
                    default:
                        break;
                }
                // Prop rows use the bare amount as desc, since desc stays empty. Types that match
                // no case get an empty icon and name.
                ItemDescInfo info = new ItemDescInfo();
                info.icon = icon;
                info.desc = desc + p.Value;
                info.num = p.Value;
                info.name = name;
                info.type = p.Key;
                result.Add(info);
            }
        }
        if (dropDetail.dropHeroes.Count > 0)
        {
            foreach (KeyValuePair<int, int> p in dropDetail.dropHeroes)
            {
                string icon = Consts.REWARD_ICON_CARD;
                HeroCfg heroCfg = HeroCfg.Get(p.Key);
                string temp = string.Empty;
                // The count suffix is shown only for more than one copy, so a single hero shows
                // just its name.
                if (p.Value > 1)
                {
                    temp = " x " + p.Value;
                }
                ItemDescInfo info = new ItemDescInfo();
                info.icon = icon;
                info.desc = heroCfg.name + temp;
                info.name = heroCfg.name;
                info.num = p.Value;
                info.type = ItemsCfg.TYPE_DROP_HERO;
                info.extra = p.Key;
                result.Add(info);
            }
        }

        if (dropTableId != 0)
        {
            DropItemCfg dropItemCfg = DropItemCfg.Get(dropTableId);
            if (dropItemCfg != null && dropItemCfg.ifDropRandomCard)
            {
                ItemDescInfo info = new ItemDescInfo();
                info.icon = Consts.REWARD_ICON_CARD;
                // The text is formatted with randomCardColor + 1. extra keeps the raw value.
                info.desc = Utils.GetString(TXT_RANDOM_CARD_DESC, dropItemCfg.randomCardColor + 1);
                info.name = info.desc;
                info.num = 1;
                info.type = CommonDefine.REWARD_TYPE_RANDOM_CARD;
                info.extra = dropItemCfg.randomCardColor;
                result.Add(info);
            }
        }

        // Types are swapped for ranks so that the comparer orders rows by Init's list. They are
        // swapped back after the sort, so callers see real types. List.Sort is not stable, so rows
        // with the same type may change their relative order.
        foreach (ItemDescInfo info in result)
        {
            info.type = mDicType2Sort[info.type];
        }
        result.Sort(new ItemDescCompare());
        foreach (ItemDescInfo info in result)
        {
            info.type = mDicSort2Type[info.type];
        }
        return result;
    }

    /// <summary>
    /// True only when all four maps of the detail are empty.
    /// </summary>
    private bool IsEmpty(DropDetail dropDetail)
    {
        if ((dropDetail.dropProps.Count == 0)
            && (dropDetail.dropHeroes.Count == 0)
            && (dropDetail.dropItems.Count == 0)
            && (dropDetail.dropEquips.Count == 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// The four Update helpers add value to an existing entry or create it. Repeated drops of the
    /// same key therefore add up. The dropType parameter is the prop type for props and the config
    /// id for the others.
    /// </summary>
    private void UpdateDropDetailProps(DropDetail dropDetail, int dropType, int value)
    {
        if (dropDetail.dropProps.ContainsKey(dropType))
        {
            dropDetail.dropProps[dropType] = dropDetail.dropProps[dropType] + value;
        }
        else
        {
            dropDetail.dropProps[dropType] = value;
        }
    }

    private void UpdateDropDetailItems(DropDetail dropDetail, int dropType, int value)
    {
        if (dropDetail.dropItems.ContainsKey(dropType))
        {
            dropDetail.dropItems[dropType] = dropDetail.dropItems[dropType] + value;
        }
        else
        {
            dropDetail.dropItems[dropType] = value;
        }
    }

    private void UpdateDropDetailEquips(DropDetail dropDetail, int dropType, int value)
    {
        if (dropDetail.dropEquips.ContainsKey(dropType))
        {
            dropDetail.dropEquips[dropType] = dropDetail.dropEquips[dropType] + value;
        }
        else
        {
            dropDetail.dropEquips[dropType] = value;
        }
    }

    private void UpdateDropDetailHeroes(DropDetail dropDetail, int dropType, int value)
    {
        if (dropDetail.dropHeroes.ContainsKey(dropType))
        {
            dropDetail.dropHeroes[dropType] = dropDetail.dropHeroes[dropType] + value;
        }
        else
        {
            dropDetail.dropHeroes[dropType] = value;
        }
    }

    /// <summary>
    /// Flattens a DropDetail into one dictionary keyed by drop type. Props become boxed ints under
    /// their prop type. Items, heroes and equipment become lists of (id, count) pairs under their
    /// TYPE_DROP constants. Null or empty input returns an empty dictionary.
    /// </summary>
    public Dictionary<int, System.Object> Convert(DropDetail dropDetail)
    {
        Dictionary<int, System.Object> result = new Dictionary<int, System.Object>();
        if (dropDetail == null || IsEmpty(dropDetail))
        {
            return result;
        }
        foreach (KeyValuePair<int, int> p in dropDetail.dropProps)
        {
            result[p.Key] = p.Value;
        }

        // Lists are stored only when non-empty. They are written after the props, so a list
        // replaces any prop entry under the same key.
        int itemType = ItemsCfg.TYPE_DROP_ITEM;
        List<KeyValuePair<int, int>> itemList = new List<KeyValuePair<int, int>>();
        foreach (KeyValuePair<int, int> p in dropDetail.dropItems)
        {
            itemList.Add(new KeyValuePair<int, int>(p.Key, p.Value));
        }
        if (itemList.Count > 0)
        {
            result[itemType] = itemList;
        }

        itemType = ItemsCfg.TYPE_DROP_HERO;
        List<KeyValuePair<int, int>> heroList = new List<KeyValuePair<int, int>>();
        foreach (KeyValuePair<int, int> p in dropDetail.dropHeroes)
        {
            heroList.Add(new KeyValuePair<int, int>(p.Key, p.Value));
        }
        if (heroList.Count > 0)
        {
            result[itemType] = heroList;
        }

        itemType = ItemsCfg.TYPE_DROP_EQUIP;
        List<KeyValuePair<int, int>> equipList = new List<KeyValuePair<int, int>>();
        foreach (KeyValuePair<int, int> p in dropDetail.dropEquips)
        {
            equipList.Add(new KeyValuePair<int, int>(p.Key, p.Value));
        }
        if (equipList.Count > 0)
        {
            result[itemType] = equipList;
        }
        return result;
    }

    /// <summary>
    /// Equipment and hero fragments get the frame of the quality of the thing they compose into.
    /// Ids of zero or below and other item types get the normal frame. Fragment lookups throw if
    /// the fragment is not in Init's maps.
    /// </summary>
    public static string GetItemFrameSpriteName(int itemId)
    {
        if (itemId > 0)
        {
            ItemsCfg item = ItemsCfg.Get(itemId);
            if (item.type == ItemsCfg.TYPE_EQUIP)
            {
                int equipTypeId = Singleton<ItemMgr>.Instance.GetEquipTypeIdFromEquipFragId(itemId);
                return EquipmentMgr.GetEquipFrameAtlasSprite(EquipmentCfg.Get(equipTypeId).quality);
            }
            else if (item.type == ItemsCfg.TYPE_HERO)
            {
                int heroId = Singleton<ItemMgr>.Instance.GetHeroTypeIdFromHeroFragId(itemId);
                return HeroMgr.GetHeadFrameName(HeroCfg.Get(heroId).quality);
            }
        }
        return Consts.SPRITE_GENERAL_FRAME_NORMAL;
    }

    /// <summary>
    /// Indexes the map directly, so an id Init never recorded throws KeyNotFoundException instead
    /// of returning a default.
    /// </summary>
    public int GetHeroTypeIdFromHeroFragId(int heroFragId)
    {
        return this.mDicHeroFrag2HeroType[heroFragId];
    }

    public int GetEquipTypeIdFromEquipFragId(int equipFragId)
    {
        return this.mDicEquipFrag2EquipType[equipFragId];
    }

    /// <summary>
    /// Counts fragment kinds the player holds with at least the needed amount, not the number of
    /// heroes that could be made. For example, 45 of a fragment that needs 20 still adds 1.
    /// </summary>
    public int CanComposeHeroNum()
    {
        int num = 0;
        List<ItemsCfg> items = ItemsCfg.GetAllList();
        foreach (ItemsCfg item in items)
        {
            int haveNum = Singleton<ItemMgr>.Instance.GetItemNum(item.itemId);
            if (haveNum <= 0)
            {
                continue;
            }
            if (item.type == ItemsCfg.TYPE_HERO)
            {
                int heroId = Singleton<ItemMgr>.Instance.GetHeroTypeIdFromHeroFragId(item.itemId);
                HeroCfg heroCfg = HeroCfg.Get(heroId);
                bool enough = haveNum >= heroCfg.heroFragNeedAmount;
                if (enough)
                {
                    num++;
                }
            }
        }
        return num;
    }
    /// <summary>
    /// True as soon as one held item has gift usage.
    /// </summary>
    public bool HasGiftToUse()
    {
        List<ItemsCfg> items = ItemsCfg.GetAllList();
        foreach (ItemsCfg item in items)
        {
            int haveNum = Singleton<ItemMgr>.Instance.GetItemNum(item.itemId);
            if (haveNum <= 0)
            {
                continue;
            }
            if (item.usage == ItemsCfg.USE_TYPE_GIFT)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same count as CanComposeHeroNum, for equipment fragments checked against synthesisItemNum.
    /// </summary>
    public int CanComposeEquipNum()
    {
        int num = 0;
        List<ItemsCfg> items = ItemsCfg.GetAllList();
        foreach (ItemsCfg item in items)
        {
            int haveNum = Singleton<ItemMgr>.Instance.GetItemNum(item.itemId);
            if (haveNum <= 0)
            {
                continue;
            }
            if (item.type == ItemsCfg.TYPE_EQUIP)
            {
                int equipTypeId = Singleton<ItemMgr>.Instance.GetEquipTypeIdFromEquipFragId(item.itemId);
                EquipmentCfg equipCfg = EquipmentCfg.Get(equipTypeId);
                bool enough = haveNum >= equipCfg.synthesisItemNum;
                if (enough)
                {
                    num++;
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Both hint updates only do anything when a listener is attached. The hint is on when at least
    /// one fragment kind can be composed, and off otherwise.
    /// </summary>
    private void updateHeroComposeHint()
    {
        int num = CanComposeHeroNum();
        if (RoleEvent.updateHint != null)
        {
            if (num > 0)
            {
                RoleEvent.updateHint(MainPanel.HintType.Pack, true);
            }
            else
            {
                RoleEvent.updateHint(MainPanel.HintType.Pack, false);
            }
        }
    }
    private void updateEquipComposeHint()
    {
        int num = CanComposeEquipNum();
        if (RoleEvent.updateHint != null)
        {
            if (num > 0)
            {
                RoleEvent.updateHint(MainPanel.HintType.Equip, true);
            }
            else
            {
                RoleEvent.updateHint(MainPanel.HintType.Equip, false);
            }
        }
    }

    void OnSUseItem(SUseItem msg)
    {
        if (ItemEvent.OnUseItem != null)
        {
            // Forwards the used item id and its drop detail to listeners. With none attached, the
            // reply is dropped.
            ItemEvent.OnUseItem.Invoke(msg.itemId, msg.dropDetail);
        }
    }

    public void UseItem(int itemId)
    {
        // Only sends the request. Counts change later, through the server's SItemChanged messages.
        CUseItem msg = new CUseItem();
        msg.itemId = itemId;
        OnlineMgr.Ins.Send(msg, typeof(SUseItem));
    }

    /// <summary>
    /// Hero and equipment fragment types have their own sprite. Any other type gets an empty
    /// string.
    /// </summary>
    public static string GetFragAtlasSprite(int itemType)
    {
        if (itemType == ItemsCfg.TYPE_HERO)
        {
            return Consts.FRAG_HERO_ATLAS_SPRITE;
        }
        else if (itemType == ItemsCfg.TYPE_EQUIP)
        {
            return Consts.FRAG_EQUIP_ATLAS_SPRITE;
        }
        return string.Empty;
    }

    private sealed class ItemDescCompare : IComparer<ItemDescInfo>
    {

        public int Compare(ItemDescInfo x, ItemDescInfo y)
        {
            // Orders rows by ascending rank. Subtraction cannot overflow, because the ranks are
            // the small positive numbers assigned in Init.
            return x.type - y.type;
        }
    }
}
