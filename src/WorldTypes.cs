/// <summary>
/// The worlds and their boss and worm levels; None stands for any world in a quest.
/// </summary>
public enum WorldTypes
{
    None, FireHell, TechnoHell, Jungle, Angel, Wurm, FireHellBoss, TehnoHellBoss, JungleHellBoss
}
