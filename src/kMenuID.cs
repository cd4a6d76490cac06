/// <summary>
/// Menu identifiers numbered from zero, with MenuMain first and MenuTomb last at eleven.
/// </summary>
public enum kMenuID {
  MenuMain,
  MenuMapSelect,
  MenuSettings,
  MenuCharacter,
  MenuCharacterSelect,
  MenuStats,
  MenuInventory,
  MenuSkills,
  MenuAbout,
  MenuShop,
  MenuAchievments,
  MenuTomb,
}
