-- The game's balance database ("BalanceUltimate.db") as SQL text: its tables and a small set of sample rows.
-- The game server stand-in runs this file at start to build BalanceUltimate.db, which it then serves to the game.
-- The CREATE TABLE statements are the ones the SQLite4Unity3d stand-in's CreateTable<T>() would write (names, order, types, no PKs).

-- UltimateData: item data as (Id, PropertyName, Value) rows, one "Name" row per item.
-- Item type = Id/1000000 - 10, tier = (Id % 100000)/10000. Enum values are stored by member name.
-- Food, Armour, Weapon, Supply, Chest and Pack objects are built from these rows, so those classes get no table here.
CREATE TABLE IF NOT EXISTS "UltimateData" ("Id" integer, "PropertyName" varchar, "Value" varchar);

-- CraftPivot: one row per recipe output. WorkbenchType holds the Workbench enum number (0 Null = by hand, 2 CookingFire, 6 OmniPurpose = build menu).
CREATE TABLE IF NOT EXISTS "CraftPivot" ("RecepieId" integer, "PlayerLevel" integer, "WorkbenchType" integer, "WorkbenchLevel" integer, "Time" float, "ResultId" integer, "ResultCount" integer, "ResultChance" float);

-- CraftTable (class CraftRecord): the resources each recipe needs.
CREATE TABLE IF NOT EXISTS "CraftTable" ("RecepieId" integer, "ResourceId" integer, "ResourceCount" integer);

-- SourceBalance: world sources (trees, plots, water) by GameObject name.
CREATE TABLE IF NOT EXISTS "SourceBalance" ("SourceName" varchar, "Id" integer, "MaxHealth" integer, "Defence" float, "DamageAbsorption" float, "DisplayName" varchar, "DropPeriod" float, "RespawnTime" float, "InteractTime" float, "FoodChain" float);

-- SourceDrop: what a source drops. DropChance is text and may use ',' as the decimal mark.
CREATE TABLE IF NOT EXISTS "SourceDrop" ("SourceName" varchar, "DropName" varchar, "Count" integer, "DropChance" varchar);

-- ShopPivot: shop entries. The shop tab is ShopId/1000 (1 Popular, 2 Coins, 3 Consumable). Cost is in GOLD (0 shows "FREE"). MultipleBuy -1 means unlimited.
CREATE TABLE IF NOT EXISTS "ShopPivot" ("ShopId" integer, "ShopName" varchar, "Cost" integer, "SaleCost" integer, "MultipleBuy" integer, "Description" varchar);

-- ShopBalance: what a shop entry grants. ShopKey names the action (NO_ADS, ADD_ITEM, INVENTORY_SLOT, PREM_ACC, TIME_CRYSTAL, ADS_CRYSTAL, BUY_GOLD).
-- ShopId 9001..9007 are the daily bonus rewards for days 1..7.
CREATE TABLE IF NOT EXISTS "ShopBalance" ("ShopId" integer, "ItemName" varchar, "ItemCount" integer, "Chance" float, "ShopKey" varchar);

-- UpgradeBalance: building upgrades (item id to item id) and the CraftTable recipe they cost.
CREATE TABLE IF NOT EXISTS "UpgradeBalance" ("SourceObjectId" integer, "TargetObjectId" integer, "RecepieId" integer);

-- CraftWorkbenchBalance: workbenches by GameObject name. WorkbenchType holds the Workbench enum number.
CREATE TABLE IF NOT EXISTS "CraftWorkbenchBalance" ("Name" varchar, "Level" integer, "TimeDiscard" float, "WorkbenchType" integer);

-- SeamlessWorld: world scene segments (Root and Size as "(x, y, z)"). Its row is with the creatures below.
CREATE TABLE IF NOT EXISTS "SeamlessWorld" ("SceneName" varchar, "Root" varchar, "Size" varchar, "IsBundle" integer);


INSERT INTO "UltimateData" ("Id", "PropertyName", "Value") VALUES
    -- 10: Feed
    (10000001, 'Name', 'Seeds'),
    -- 11: Craft materials
    (11000001, 'Name', 'Wood'),
    (11000002, 'Name', 'Stone'),
    -- 12: Armour
    (12000001, 'Name', 'LeatherVest'),
    (12000001, 'EquipReference', 'Chest'),
    (12000001, 'Durability', '100'),
    (12000001, 'Defense', '10'),
    (12000001, 'DamageAbsorption', '1'),
    (12000001, 'BonusInventorySlots', '2'),
    (12000001, 'BonusQuickSlots', '1'),
    -- 13: Weapon
    (13000001, 'Name', 'StoneAxe'),
    (13000001, 'EquipReference', 'Weapon'),
    (13000001, 'AttackType', 'Melee'),
    (13000001, 'Durability', '50'),
    (13000001, 'Damage', '10'),
    (13000001, 'DefensePenetration', '20'),
    (13000001, 'AttackRange', '2'),
    (13000002, 'Name', 'FishingRod'),
    (13000002, 'EquipReference', 'Weapon'),
    (13000002, 'AttackType', 'Fishing'),
    (13000002, 'Durability', '20'),
    -- 14: Consumable (Food)
    (14000001, 'Name', 'Fish'),
    (14000001, 'FoodRegen', '100'),
    (14000001, 'WaterRegen', '20'),
    (14000001, 'HealthRegen', '5'),
    (14000001, 'EnergyRegen', '1'),
    (14000002, 'Name', 'FreshWater'),
    (14000002, 'WaterRegen', '200'),
    (14000003, 'Name', 'CookedFish'),
    (14000003, 'FoodRegen', '300'),
    -- 15: Constructions
    (15000001, 'Name', 'WoodenFoundation'),
    (15010002, 'Name', 'StoneFoundation'),
    -- 17: Supply
    (17000001, 'Name', 'Bait'),
    (17000001, 'EquipReference', 'Supply'),
    (17000001, 'AttackType', 'Fishing'),
    (17000001, 'Durability', '1'),
    -- 19: Chest (packs)
    (19000001, 'Name', 'SmallPack'),
    (19000001, 'JsonString', '{"pairs":[{"itemId":11000001,"chance":0.5},{"itemId":11000002,"chance":0.5}]}'),
    -- 20: Crystals
    (20000001, 'Name', 'TimeCrystal');

INSERT INTO "CraftPivot" ("RecepieId", "PlayerLevel", "WorkbenchType", "WorkbenchLevel", "Time", "ResultId", "ResultCount", "ResultChance") VALUES
    (1, 1, 0, 0, 5, 13000001, 1, 1),   -- StoneAxe, by hand
    (2, 1, 6, 0, 0, 15000001, 1, 1),   -- WoodenFoundation, build menu
    (3, 2, 2, 0, 10, 14000003, 1, 1);  -- CookedFish, at the CookingFire

INSERT INTO "CraftTable" ("RecepieId", "ResourceId", "ResourceCount") VALUES
    (1, 11000001, 3),
    (1, 11000002, 2),
    (2, 11000001, 5),
    (3, 14000001, 1),
    (4, 11000002, 5);                  -- upgrade WoodenFoundation -> StoneFoundation

INSERT INTO "CraftWorkbenchBalance" ("Name", "Level", "TimeDiscard", "WorkbenchType") VALUES
    ('CookingFire', 1, 0, 2);          -- 2 = Workbench.CookingFire

INSERT INTO "SourceBalance" ("SourceName", "Id", "MaxHealth", "Defence", "DamageAbsorption", "DisplayName", "DropPeriod", "RespawnTime", "InteractTime", "FoodChain") VALUES
    ('Tree', 1, 100, 10, 0, 'Tree', 25, 600, 1, 0),
    ('FarmPlot', 2, 1, 0, 0, 'Farm', 1, 0, 0, 0),
    ('Water', 3, 1, 0, 0, 'Water', 1, 0, 0, 0);   -- InteractTime 0: picked up with a bucket

INSERT INTO "SourceDrop" ("SourceName", "DropName", "Count", "DropChance") VALUES
    ('Tree', 'Wood', 2, '1'),
    ('Tree', 'Stone', 1, '0,5'),
    ('FarmPlot', 'Wood', 3, '1'),
    ('Water', 'FreshWater', 1, '1');

INSERT INTO "ShopPivot" ("ShopId", "ShopName", "Cost", "SaleCost", "MultipleBuy", "Description") VALUES
    (1001, 'PremiumAccount', 100, 0, 1, 'Premium account, no ads'),
    (1002, 'Wood', 10, 0, -1, '10 wood'),
    (1003, 'InventorySlot', 50, 0, 5, 'One more inventory slot'),
    (3001, 'TimeCrystal', 20, 0, -1, '100 time crystals'),
    (3002, 'FreeCrystals', 0, 0, -1, 'Watch a video for 10 time crystals');

INSERT INTO "ShopBalance" ("ShopId", "ItemName", "ItemCount", "Chance", "ShopKey") VALUES
    (1001, 'PremiumAccount', 1, 1, 'PREM_ACC'),
    (1002, 'Wood', 10, 1, 'ADD_ITEM'),
    (1003, 'InventorySlot', 1, 1, 'INVENTORY_SLOT'),
    (3001, 'TimeCrystal', 100, 1, 'TIME_CRYSTAL'),
    (3002, 'TimeCrystal', 10, 1, 'ADS_CRYSTAL'),
    -- daily bonus, days 1..7
    (9001, 'Wood', 5, 1, 'ADD_ITEM'),
    (9002, 'Stone', 5, 1, 'ADD_ITEM'),
    (9003, 'Fish', 2, 1, 'ADD_ITEM'),
    (9004, 'Seeds', 2, 1, 'ADD_ITEM'),
    (9005, 'FreshWater', 2, 1, 'ADD_ITEM'),
    (9006, 'CookedFish', 2, 1, 'ADD_ITEM'),
    (9007, 'SmallPack', 1, 1, 'ADD_ITEM');

INSERT INTO "UpgradeBalance" ("SourceObjectId", "TargetObjectId", "RecepieId") VALUES
    (15000001, 15010002, 4);           -- WoodenFoundation -> StoneFoundation, recipe 4

-- the store's products (shop tab 2, Coins): bought with real money through the billing plugin
INSERT INTO "ShopPivot" ("ShopId", "ShopName", "Cost", "SaleCost", "MultipleBuy", "Description") VALUES
    (2001, 'coins100', 0, 0, -1, '100 gold'),
    (2002, 'no_ads', 0, 0, 1, 'No more ads');

INSERT INTO "ShopBalance" ("ShopId", "ItemName", "ItemCount", "Chance", "ShopKey") VALUES
    (2001, 'Gold', 100, 1, 'BUY_GOLD'),
    (2002, 'NoAds', 1, 1, 'NO_ADS');

-- A pack sold in the shop's Consumable tab (one per player), a pack weighted 3:1
-- towards wood, and what the seasonal tree gives.
INSERT INTO "UltimateData" ("Id", "PropertyName", "Value") VALUES
    (19000002, 'Name', 'WoodPack'),
    (19000002, 'JsonString', '{"pairs":[{"itemId":11000001,"chance":3},{"itemId":11000002,"chance":1}]}');

INSERT INTO "ShopPivot" ("ShopId", "ShopName", "Cost", "SaleCost", "MultipleBuy", "Description") VALUES
    (3003, 'SmallPack', 15, 0, 1, 'Wood or stone, one per player');

INSERT INTO "ShopBalance" ("ShopId", "ItemName", "ItemCount", "Chance", "ShopKey") VALUES
    (3003, 'SmallPack', 1, 1, 'ADD_ITEM');

INSERT INTO "SourceBalance" ("SourceName", "Id", "MaxHealth", "Defence", "DamageAbsorption", "DisplayName", "DropPeriod", "RespawnTime", "InteractTime", "FoodChain") VALUES
    ('XMassTree', 4, 1, 0, 0, 'Gift', 1, 0, 0.25, 0);

INSERT INTO "SourceDrop" ("SourceName", "DropName", "Count", "DropChance") VALUES
    ('XMassTree', 'SmallPack', 1, '1');

-- Creatures (animals, herds, humanoid NPCs, taming): the food that tames an animal and the meat
-- creatures drop; the creatures as sources by GameObject name (a creature attacks only a target
-- whose FoodChain is not below its own; the player counts as 25) and their drops; the island
-- around the start where the deer lives.
INSERT INTO "UltimateData" ("Id", "PropertyName", "Value") VALUES
    (10000002, 'Name', 'AnimalFeed'),
    (14000004, 'Name', 'RawMeat'),
    (14000004, 'FoodRegen', '60');

INSERT INTO "SourceBalance" ("SourceName", "Id", "MaxHealth", "Defence", "DamageAbsorption", "DisplayName", "DropPeriod", "RespawnTime", "InteractTime", "FoodChain") VALUES
    ('Wolf', 5, 100, 0, 0, 'Wolf', 50, 300, 1, 10),
    ('Deer', 6, 72, 0, 0, 'Deer', 36, 600, 1, 20),
    ('Savage', 7, 150, 0, 0, 'Savage', 75, 600, 1, 15);

INSERT INTO "SourceDrop" ("SourceName", "DropName", "Count", "DropChance") VALUES
    ('Wolf', 'RawMeat', 2, '1'),
    ('Deer', 'RawMeat', 3, '1'),
    ('Savage', 'Wood', 2, '1');

INSERT INTO "SeamlessWorld" ("SceneName", "Root", "Size", "IsBundle") VALUES
    ('Island', '(-1, 0, 0)', '(200, 0, 200)', 0);

-- ---- Gathering and combat, building: the weapons and their supplies, a wall, the sources and the pieces that can be hit ----
INSERT INTO "UltimateData" ("Id", "PropertyName", "Value") VALUES
    (11000003, 'Name', 'Fiber'),
    (13000003, 'Name', 'HuntingBow'),
    (13000004, 'Name', 'HeavyCrossbow'),
    (13000005, 'Name', 'StoneSpear'),
    (13000006, 'Name', 'Pistol'),
    (13000007, 'Name', 'Bucket'),
    (13000003, 'EquipReference', 'Weapon'),
    (13000003, 'AttackType', 'Bow'),
    (13000003, 'Durability', '30'),
    (13000003, 'Damage', '15'),
    (13000003, 'DefensePenetration', '20'),
    (13000003, 'AttackRange', '15'),
    (13000004, 'EquipReference', 'Weapon'),
    (13000004, 'AttackType', 'Crossbow'),
    (13000004, 'Durability', '30'),
    (13000004, 'Damage', '25'),
    (13000004, 'DefensePenetration', '30'),
    (13000004, 'AttackRange', '15'),
    (13000005, 'EquipReference', 'Weapon'),
    (13000005, 'AttackType', 'Spear'),
    (13000005, 'Durability', '40'),
    (13000005, 'Damage', '12'),
    (13000005, 'DefensePenetration', '20'),
    (13000005, 'AttackRange', '3'),
    (13000006, 'EquipReference', 'Weapon'),
    (13000006, 'AttackType', 'ShootOneHand'),
    (13000006, 'Durability', '30'),
    (13000006, 'Damage', '30'),
    (13000006, 'DefensePenetration', '50'),
    (13000006, 'AttackRange', '15'),
    (13000007, 'EquipReference', 'Weapon'),
    (13000007, 'AttackType', 'Bucket'),
    (13000007, 'Durability', '10'),
    (13000007, 'AttackRange', '4'),
    (15000003, 'Name', 'WoodenWall'),
    (17000002, 'Name', 'Arrow'),
    (17000002, 'EquipReference', 'Supply'),
    (17000002, 'AttackType', 'Bow'),
    (17000002, 'Durability', '1'),
    (17000003, 'Name', 'Bolt'),
    (17000003, 'EquipReference', 'Supply'),
    (17000003, 'AttackType', 'Crossbow'),
    (17000003, 'Durability', '1'),
    (17000004, 'Name', 'Bullet'),
    (17000004, 'EquipReference', 'Supply'),
    (17000004, 'AttackType', 'ShootOneHand'),
    (17000004, 'Durability', '1');

INSERT INTO "CraftPivot" ("RecepieId", "PlayerLevel", "WorkbenchType", "WorkbenchLevel", "Time", "ResultId", "ResultCount", "ResultChance") VALUES
    (5, 1, 6, 0, 0, 15000003, 1, 1);   -- WoodenWall, build menu

INSERT INTO "CraftTable" ("RecepieId", "ResourceId", "ResourceCount") VALUES
    (5, 11000001, 3);

-- DropPeriod equal to MaxHealth: a piece gives nothing when hit
INSERT INTO "SourceBalance" ("SourceName", "Id", "MaxHealth", "Defence", "DamageAbsorption", "DisplayName", "DropPeriod", "RespawnTime", "InteractTime", "FoodChain") VALUES
    ('Rock', 8, 60, 20, 0, 'Rock', 20, 600, 1, 0),
    ('Bush', 9, 1, 0, 0, 'Bush', 1, 300, 1, 0),
    ('WoodenFoundation', 10, 20, 10, 0, 'Wooden foundation', 20, 0, 0, 0),
    ('StoneFoundation', 11, 60, 30, 0, 'Stone foundation', 60, 0, 0, 0),
    ('WoodenWall', 12, 20, 10, 0, 'Wooden wall', 20, 0, 0, 0);

INSERT INTO "SourceDrop" ("SourceName", "DropName", "Count", "DropChance") VALUES
    ('Rock', 'Stone', 2, '1'),
    ('Bush', 'Fiber', 2, '1'),
    ('Bush', 'Seeds', 1, '0.25');
