/*
 * Lock reasons shown for locked recipes. Each subclass stores one name and builds a sentence from
 * it; Recipe.desc joins these sentences. The sentence template is translated through the
 * RecipeLocked table, and the name is translated through the Achievements or Mobs table before it
 * is substituted.
 */
using System;

public abstract class RecipeLocked {
  public abstract string GetDesc();
}

public class RecipeLockedAchieve : RecipeLocked {
  protected string title;

  public RecipeLockedAchieve(string title) {
    this.title = title;
  }

  public override string GetDesc() {
    return String.Format(com.quavarex.i18n.T.RecipeLocked(
      "Complete achievement {0} to unlock."),
      com.quavarex.i18n.T.Achievements(title)
    );
  }
}

public class RecipeLockedQuest : RecipeLocked {

  protected string npc;

  public RecipeLockedQuest(string npc) {
    this.npc = npc;
  }

  public override string GetDesc() {
    return String.Format(com.quavarex.i18n.T.RecipeLocked(
      "Complete quest from {0} to unlock."),
      com.quavarex.i18n.T.Mobs(npc)
    );
  }
}
