/*
 * Drops ten fish, one per second, at random points inside the area covered by living players, then
 * destroys itself once every drop is gone. Start sets the first bounds from the living players.
 * Initialize supplies the thrower and starts Update. Before each throw the bounds are widened from
 * the players' current positions. Unity treats destroyed components as equal to null, which is how
 * AllDropsFinished detects that the run is complete.
 */
using System.Collections.Generic;

using UnityEngine;

public class Watermageddon : MonoBehaviour, IRestartable
{
    public GameObject projectile;
    const int TOTAL_AMOUNT = 10;
    const float TIME_BETWEEN_FISHES = 1f;
    int spawned;
    float nextThrowingTime;
    bool initialized;
    float maxHeight;
    /// <summary>
    /// The bounds start at the origin and only grow. Players at x 3 and 8 give an x range of 0 to
    /// 8, and the height is never below 0.
    /// </summary>
    Vector3 minPoint = Vector3.zero, maxPoint = Vector3.zero;
    /// <summary>
    /// There is one slot per drop, indexed by the spawn count.
    /// </summary>
    FishDrop[] fishDrops = new FishDrop[TOTAL_AMOUNT];
    PlayerManager playerManager;
    PlayerController thrownBy;

    void Start()
    {
        playerManager = SceneController.instance.matchController.playerManager;
        List<PlayerController> players = this.playerManager.players;
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].characterHealth.IsDead())
                continue;

            Vector3 playerPoint = players[i].model.position;
            if (playerPoint.x < minPoint.x)
                minPoint.x = playerPoint.x;

            if (playerPoint.z < minPoint.z)
                minPoint.z = playerPoint.z;

            if (maxPoint.x < playerPoint.x)
                maxPoint.x = playerPoint.x;

            if (maxPoint.z < playerPoint.z)
                maxPoint.z = playerPoint.z;

            if (maxHeight < playerPoint.y)
                maxHeight = playerPoint.y;
        }
    }

    void Update()
    {
        if (!initialized)
            return;

        // nextThrowingTime starts at 0, so the first fish falls on the first frame after
        // Initialize, and each later fish follows at least one second after the one before.
        if (spawned < TOTAL_AMOUNT && nextThrowingTime < Time.time)
        {
            Vector3 spawnPosition, impactPoint;
            GetTrajectoryPoints(out spawnPosition, out impactPoint);

            GameObject projectileObj = Utils.Instantiate(projectile, spawnPosition, Quaternion.identity, this.transform, "Watermageddon_Projectile");
            FishDrop fishDrop = projectileObj.GetComponent<FishDrop>();
            fishDrop.Initialize(thrownBy, impactPoint);

            fishDrops[spawned] = fishDrop;
            nextThrowingTime = Time.time + TIME_BETWEEN_FISHES;
            spawned++;
        }

        // Self-destruction waits until all ten have spawned and every slot reads as destroyed.
        if (TOTAL_AMOUNT <= spawned && AllDropsFinished())
            Destroy(this.gameObject);
    }

    bool AllDropsFinished()
    {
        for (int i = 0; i < fishDrops.Length; i++)
        {
            if (fishDrops[i] != null)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Restart removes any remaining drops and this spawner right away.
    /// </summary>
    public void Restart()
    {
        for (int i = 0; i < fishDrops.Length; i++)
        {
            if (fishDrops[i] != null)
                Destroy(fishDrops[i]);
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Update does nothing until this is called; the thrower is passed on to every drop.
    /// </summary>
    internal void Initialize(PlayerController thrownBy)
    {
        this.thrownBy = thrownBy;
        initialized = true;
    }

    /// <summary>
    /// The impact point is picked uniformly inside the bounds, at the highest living player's
    /// height. Up rotated 45 degrees about -z is about (0.707, 0.707, 0), so the fish starts about
    /// 10.6 units along +x and 10.6 units above the impact point.
    /// </summary>
    void GetTrajectoryPoints(out Vector3 spawnPosition, out Vector3 impactPoint)
    {
        RefreshImpactBoundaries();

        impactPoint = Vector3.zero;
        impactPoint.x = UnityEngine.Random.Range(minPoint.x, maxPoint.x);
        impactPoint.y = maxHeight;
        impactPoint.z = UnityEngine.Random.Range(minPoint.z, maxPoint.z);

        Quaternion rot = Quaternion.AngleAxis(45, Vector3.back);
        Vector3 dir = rot * Vector3.up;
        spawnPosition = impactPoint + dir.normalized * 15f;

        LevelSetup levelSetup = MatchSettings.instance.levelSetup;
        // On levels with a ceiling, only the height is lowered to the ceiling, and the x offset
        // stays the same.
        if (levelSetup.hasCeiling && levelSetup.ceilingY < spawnPosition.y)
            spawnPosition.y = levelSetup.ceilingY;
    }

    /// <summary>
    /// Repeats Start's scan on the current positions, skipping dead players, and can only widen the
    /// bounds.
    /// </summary>
    void RefreshImpactBoundaries()
    {
        PlayerController player = null;
        List<PlayerController> players = this.playerManager.players;
        for (int i = 0; i < players.Count; i++)
        {
            player = players[i];

            if (player.characterHealth.IsDead())
                continue;

            Vector3 playerPoint = player.model.position;
            if (playerPoint.x < minPoint.x)
                minPoint.x = playerPoint.x;

            if (playerPoint.z < minPoint.z)
                minPoint.z = playerPoint.z;

            if (maxPoint.x < playerPoint.x)
                maxPoint.x = playerPoint.x;

            if (maxPoint.z < playerPoint.z)
                maxPoint.z = playerPoint.z;

            if (maxHeight < playerPoint.y)
                maxHeight = playerPoint.y;
        }
    }
}
