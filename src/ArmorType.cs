// Armor is measured on the attack scale, so Destructible can compare the two directly.
global using ArmorType = SolveTec.AttackType;
