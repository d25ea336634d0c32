/*
 * Records per-player statistics while a match runs and folds them into session and profile totals
 * when it ends. Gameplay code reports events through the Add methods. Each one finds or creates
 * the player's match Stats by name through GetMatchStats and raises counters. Timestamps kept on
 * Stats, plus the shared lastThrowingPlayer and lastAgyoAttacker fields, are used to spot combos
 * such as autopasses, assists and multikills. Events may also post a team message, and each team
 * keeps only its highest-ranked message until cleared. InitializeMatch must run before a match.
 * EndMatch then scores players, stores totals and awards titles, in that order because titles read
 * scores and star counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class StatsManager : MonoBehaviour
{
    /// <summary>
    /// Signature of every title rule stored in tasks. The rule receives its own TitleType so it can
    /// append that value to the chosen players' titles list.
    /// </summary>
    private delegate void TitleProcessor(TitleType type, PointsMatchState matchState);

    /// <summary>
    /// Scoring weights applied by ComputeScores. For example, 2 points, 3 kills and 4 deaths give
    /// 2*5 + 3*1 + 4*(-1) = 9.
    /// </summary>
    const int POINTS_PER_GOAL = 5;
    const int POINTS_PER_KILL = 1;
    const int POINTS_PER_DEATH = -1;
    const float RANGE_CLOSEGOAL = 5.5f;
    /// <summary>
    /// The squared radius, 5.5 * 5.5 = 30.25, is the value IsCloseToGoal passes to
    /// AIHelpers.IsOnRange.
    /// </summary>
    const float RANGE_SQR_CLOSEGOAL = RANGE_CLOSEGOAL * RANGE_CLOSEGOAL;
    /// <summary>
    /// Window in seconds between a reception or interception and a scored point. Inside it,
    /// AddHeadPoint counts an alley-oop, an assist or a given point.
    /// </summary>
    const float THRESHOLD_ALLIUP = 0.5f;
    /// <summary>
    /// Seconds within which a player grabbing back their own thrown head counts as an autopass in
    /// AddHeadGrabbed.
    /// </summary>
    const float THRESHOLD_AUTOPASS = 3.0f;
    /// <summary>
    /// Seconds from the first kill of a streak within which further kills count as a multikill.
    /// PostProcessDeaths reuses it to find simultaneous double kills.
    /// </summary>
    const float THRESHOLD_MULTIKILL = 0.5f;
    const float THRESHOLD_STRIKE = 0.5f;

    GameSettings gameSettings;
    ProfileManager profileManager;
    SocialBridge socialBridge;
    Unlocker unlocker;

    /// <summary>
    /// Time.time captured by InitializeMatch. UpdateMaxSurvivalTime measures a player's first
    /// survival span from it.
    /// </summary>
    private float startMatchTime = 0.0f;

    /// <summary>
    /// Per-match entries, emptied by InitializeMatch and looked up by playerName with a linear
    /// search. sessionStats instead keeps running totals across matches until entries are deleted.
    /// </summary>
    private List<Stats> matchStats = new List<Stats>();
    private List<Stats> sessionStats = new List<Stats>();

    /// <summary>
    /// Set through SetAgyoAttacker. AddDeath credits agyo kills to this player, not to the killer
    /// argument.
    /// </summary>
    private PlayerController lastAgyoAttacker = null;
    /// <summary>
    /// Set by AddThrowingHead and cleared by ResetHeadState. Grab, point and Skadi-freeze handling
    /// read it to credit the thrower.
    /// </summary>
    private PlayerController lastThrowingPlayer = null;

    /// <summary>
    /// One slot per team, indexed by the TeamColor value, which must stay below TeamColor.Max.
    /// </summary>
    TeamMessageType[] teamMessage = new TeamMessageType[(int)TeamColor.Max];

    /// <summary>
    /// Filled once by InitializeTitleProcessor and run in full by AssignPlayerTitles at the end of
    /// each match.
    /// </summary>
    Dictionary<TitleType, TitleProcessor> tasks = new Dictionary<TitleType, TitleProcessor>();
    /// <summary>
    /// Scratch list reused by ProcessMyPresenceIsEnough. It is cleared at the start of each call.
    /// </summary>
    List<int> candidates = new List<int>();

    /// <summary>
    /// Managers are cached from GameManager.instance here, so every method using them must run
    /// after Start. InitializeTitleProcessor must run only once per instance, because
    /// Dictionary.Add throws on a key already present.
    /// </summary>
    void Start()
    {
        ClearTeamMessages();
        gameSettings = GameManager.instance.gameSettings;
        profileManager = GameManager.instance.profileManager;
        socialBridge = GameManager.instance.socialClient.socialBridge;
        unlocker = GameManager.instance.unlocker;

        InitializeTitleProcessor();
    }

    /// <summary>
    /// ProcessMultiKills runs first and also counts the kill when the two players are on different
    /// teams. Suicide and team-kill handling is then skipped for deaths that form a double, triple
    /// or massacre. After that the cause of death is tallied on both players, and the kill time is
    /// recorded.
    /// </summary>
    internal void AddDeath(PlayerController dead, PlayerController killer, AttackedWith attackedWith)
    {
        Stats deadStats = GetMatchStats(dead.playerName);
        Stats killerStats = GetMatchStats(killer.playerName);

        deadStats.combat.deaths++;

        // Closes the dead player's current survival span before any other bookkeeping;
        // lastDeathTime becomes now.
        UpdateMaxSurvivalTime(ref deadStats);
        
        // Don't process deaths resulted from double kills
        if (!ProcessMultiKills(dead, killer, attackedWith))
        {
            if (dead == killer && (attackedWith != AttackedWith.AgyoExplosion || attackedWith == AttackedWith.ZeusLightning))
            {
                deadStats.combat.suicides++;
                GameManager.instance.audioManager.PlayAnnouncer(Assets.comment.funnyDeath);
            }
            else if (dead != killer && dead.teamColor == killer.teamColor)
            {
                // A kill on a teammate is charged to the killer, and friendly fire is flagged on
                // the killer's own team.
                killerStats.combat.teamKills++;
                AddTeamMessage(killer.teamColor, TeamMessageType.FriendlyFire);
            }
        }

        // Carrier kills
        if (dead.useHead.holding)
        {
            // Counted whenever the victim was holding the head, whatever the cause of death or the
            // teams involved.
            killerStats.combat.carrierKills++;
        }

        // Cause of death                
        switch(attackedWith)
        {
            case AttackedWith.AgyoExplosion:

                // Are agyo kills
                if (lastAgyoAttacker != null && lastAgyoAttacker != dead)
                {
                    // The agyo credit goes to whoever last triggered an agyo, unless that player
                    // is the one who died.
                    Stats agyoAttackerStats = GetMatchStats(lastAgyoAttacker.playerName);
                    agyoAttackerStats.combat.agyoKills++;
                }
                deadStats.death.agyoExplosion++;
                AddTeamMessage(killer.teamColor, TeamMessageType.AgyoExplosion);
                break;
            case AttackedWith.BadbCrows:
                deadStats.death.badbCrow++;
                break;
            case AttackedWith.Explosion:
                if (dead.IsHuman())
                {
                    socialBridge.IncPiesDies();
                }

                // Self-inflicted explosions are tallied as a death but never as a pie kill.
                if (killer != dead)
                {
                    killerStats.combat.pieKills++;
                }
                deadStats.death.explosion++;
                break;
            case AttackedWith.EyeBall: deadStats.death.eyeBall++; break;
            case AttackedWith.Lava: deadStats.death.lava++; break;
            case AttackedWith.Leg: deadStats.death.leg++; break;
            case AttackedWith.MagicBarrier: deadStats.death.magicBarrier++; break;
            case AttackedWith.OutOfBounds:
                deadStats.death.outOfBounds++;
                AddTeamMessage(dead.teamColor, TeamMessageType.OutOfBoundsDeath);
                break;
            case AttackedWith.Sand: deadStats.death.sand++; break;
            case AttackedWith.SpikesTrap:
                deadStats.death.trap++;
                AddTeamMessage(dead.teamColor, TeamMessageType.TrapDeath);
                break;
            case AttackedWith.SuperPie:
                killerStats.combat.superPies++;
                deadStats.death.superPie++;
                AddTeamMessage(dead.teamColor, TeamMessageType.SuperPie);
                break;
            case AttackedWith.SwordJumpAttack:
                if (killer.IsHuman())
                {
                    socialBridge.IncJumpAttackKills();
                }
                killerStats.combat.jumpAttackKills++;
                deadStats.death.jumpAttack++;
                break;
            case AttackedWith.SwordSlashAttack:
                killerStats.combat.slashKills++;
                deadStats.death.slash++;
                break;
            case AttackedWith.SwordSlideAttack:
                killerStats.combat.dashKills++;
                deadStats.death.dash++;
                break;
            case AttackedWith.Water: deadStats.death.water++; break;
            case AttackedWith.ZeusLightning:
                if (killer.IsHuman())
                {
                    socialBridge.IncZeusKills();
                }
                killerStats.combat.zeusKills++;
                deadStats.death.zeusLightning++;
                AddTeamMessage(dead.teamColor, TeamMessageType.LightningDeath);
                break;
        }

        // The kill time is recorded for every death, including suicides and team kills. Only
        // cross-team kills are passed to the exterminator check. PostProcessDeaths must come last
        // because it reads the lastDoubleKill values that ProcessMultiKills just wrote.
        killerStats.AddLastKilltime(Time.time);
        if (dead.teamColor != killer.teamColor)
        {
            socialBridge.CheckExterminator(ref killerStats.lastKillTimes);
        }

        // Needs to be after all death stats registration
        PostProcessDeaths();
    }

    /// <summary>
    /// Only raises the named player's pie-fail counter. ProcessDidntSeeTheDots later awards a title
    /// at three or more.
    /// </summary>
    internal void AddPieFail(String playerName)
    {
        Stats stats = GetMatchStats(playerName);
        stats.combat.pieFails++;
    }

    internal void AddDashAttack(String playerName)
    {
        Stats stats = GetMatchStats(playerName);
        stats.combat.dashAttacks++;
    }

    /// <summary>
    /// The social counter moves only for human players, but the stat and the team message are
    /// recorded for everyone.
    /// </summary>
    internal void AddDeflect(PlayerController player)
    {
        string playerName = player.playerName;

        if (player.IsHuman())
        {
            socialBridge.IncPiesDeflects();
        }
        

        Stats stats = GetMatchStats(playerName);
        stats.combat.deflects++;

        AddTeamMessage(player.teamColor, TeamMessageType.PieDeflect);
    }

    /// <summary>
    /// Covers three cases. If the grabber is the last thrower, it is an autopass, but only within 3
    /// seconds of the throw; for example, a throw at 10.0 and a grab at 12.0 gives 2.0 &lt; 3.0. If
    /// the grabber is the thrower's teammate, both players get a right pass. Otherwise only the
    /// grab is counted. ResetHeadState then forgets the thrower, so one throw is credited at most
    /// once.
    /// </summary>
    internal void AddHeadGrabbed(PlayerController newOwner)
    {
        String playerName = newOwner.playerName;
        Stats grabberStats = GetMatchStats(playerName);

        if (newOwner == lastThrowingPlayer)
        {
            // lastThrowHeadTime is zeroed after an interception or a reset. Once a match is past
            // its first 3 seconds, Time.time minus zero then exceeds the threshold, so no autopass
            // is counted.
            if (Time.time - grabberStats.lastThrowHeadTime < THRESHOLD_AUTOPASS)
            {
                grabberStats.head.autopass++;
                AddTeamMessage(newOwner.teamColor, TeamMessageType.AutoPass);
            }
        }
        else if (lastThrowingPlayer != null && newOwner.teamColor == lastThrowingPlayer.teamColor)
        {
            String lastPlayerName = lastThrowingPlayer.playerName;

            Stats accumulatedPassesStats = GetMatchStats(lastPlayerName);

            accumulatedPassesStats.head.rightPasses++;
            grabberStats.head.rightPasses++;
            AddTeamMessage(newOwner.teamColor, TeamMessageType.RightPass);
        }

        grabberStats.head.grabbed++;
        ResetHeadState();
    }

    internal void AddHeadOutOfBounds(PlayerController from)
    {
        String playerName = from.playerName;
        Stats fromStats = GetMatchStats(playerName);
        fromStats.head.outOfBounds++;
    }

    /// <summary>
    /// A same-team pass to oneself counts as on-the-fly. A pass to a teammate records the reception
    /// time and passing team for AddHeadPoint. A pass to an enemy is a wrong pass for the thrower
    /// and an interception for the receiver. The jump state at that moment decides air or ground.
    /// </summary>
    internal void AddHeadPass(PlayerController from, PlayerController to)
    {
        String fromPlayerName = from.playerName;
        String toPlayerName = to.playerName;
        Stats toStats = GetMatchStats(toPlayerName);
        Stats fromStats = GetMatchStats(fromPlayerName);

        if (from.teamColor == to.teamColor)
        {
            if (from == to)
            {
                toStats.head.onTheFly++;
                AddTeamMessage(to.teamColor, TeamMessageType.OnTheFly);
            }
            else
            {
                toStats.lastReceptionTime = Time.time;
                toStats.lastTeamPassingHead = from.teamColor;

                if (to.physController.IsOnJumpState())
                {
                    AddTeamMessage(to.teamColor, TeamMessageType.AirReception);
                    toStats.head.airReceptions++;

                    toStats.lastAirReceptionTime = Time.time;
                }
                else
                {
                    AddTeamMessage(to.teamColor, TeamMessageType.GroundReception);
                    toStats.head.groundReceptions++;
                }
            }
        }
        else
        {
            fromStats.head.wrongPasses++;
            toStats.lastInterceptionTime = Time.time;
            toStats.lastTeamPassingHead = from.teamColor;

            // Zeroing the thrower's throw time stops an intercepted throw from later counting as
            // an autopass.
            fromStats.lastThrowHeadTime = 0.0f;

            if (to.physController.IsOnJumpState())
            {
                AddTeamMessage(to.teamColor, TeamMessageType.AirIntercept);
                toStats.head.airInterceptions++;
            }
            else
            {
                AddTeamMessage(to.teamColor, TeamMessageType.GroundIntercept);
                toStats.head.groundInterceptions++;
            }
        }
    }

    internal void AddJumpAttack(String playerName)
    {
        Stats stats = GetMatchStats(playerName);
        stats.combat.jumpAttacks++;
    }

    /// <summary>
    /// The loss is always counted. The on-the-line message goes only to an enemy killer, and only
    /// when the victim was near their goal.
    /// </summary>
    internal void AddLostHead(PlayerController killer, PlayerController dead)
    {
        String playerName = dead.playerName;
        Stats deadStats = GetMatchStats(playerName);

        deadStats.head.lost++;

        if (killer.teamColor == dead.teamColor)
        {
            return;
        }

        if (IsCloseToGoal(dead))
        {
            AddTeamMessage(killer.teamColor, TeamMessageType.OnTheLine);
        }
    }

    /// <summary>
    /// Every team member gets the points, but the social counter moves once per call, and only when
    /// the team has at least one human.
    /// </summary>
    internal void AddFFAPoints(GameTeam team, int points=1)
    {
        for (int i = 0; i < team.players.Count; ++i)
        {
            PlayerController player = team.players[i];
            Stats stats = GetMatchStats(player.playerName);
            stats.general.points += points;
        }

        if (team.HasHumanPlayers())
        {
            socialBridge.IncPointsScored();
        }
    }

    /// <summary>
    /// Checks run in priority order. First, an air reception within 0.5 s makes an alley-oop; for
    /// example, a reception at 20.0 and a score at 20.3 qualifies. Next, any reception within 0.5 s
    /// from the scorer's own team gives the last thrower an assist. Last, an interception within
    /// 0.5 s of a head passed by another team adds a given point to the scorer.
    /// </summary>
    internal void AddHeadPoint(PlayerController player)
    {
        Stats stats = GetMatchStats(player.playerName);
        stats.general.points++;

        if (player.IsHuman())
        {
            socialBridge.IncPointsScored();
        }

        if (Time.time - stats.lastAirReceptionTime < THRESHOLD_ALLIUP)
        {
            stats.general.alliups++;
            AddTeamMessage(player.teamColor, TeamMessageType.AlleyOop);
        }
        else if (Time.time - stats.lastReceptionTime < THRESHOLD_ALLIUP)
        {
            // Requires a recorded thrower. Without one, a quick reception earns neither an assist
            // nor falls through to the interception branch.
            if (lastThrowingPlayer && stats.lastTeamPassingHead == player.teamColor)
            {
                Stats accumulatedAssistsStats = GetMatchStats(lastThrowingPlayer.playerName);
                accumulatedAssistsStats.general.assists++;
                AddTeamMessage(player.teamColor, TeamMessageType.Assist);
            }
        }
        else if (Time.time - stats.lastInterceptionTime < THRESHOLD_ALLIUP && stats.lastTeamPassingHead != player.teamColor)
        {
            stats.general.givenPoints++;
            AddTeamMessage(player.teamColor, TeamMessageType.GivenPoint);
        }
    }

    /// <summary>
    /// When no emitter is given, the last head thrower is credited. A player freezing themselves is
    /// not counted as a cause, but the receiver is always counted.
    /// </summary>
    internal void AddSkadiFreeze(PlayerController emitter, PlayerController receiver)
    {
        PlayerController emitterPlayer = (emitter != null) ? emitter : lastThrowingPlayer;

        if (emitterPlayer != receiver && emitterPlayer != null)
        {
            Stats emitterStats = GetMatchStats(emitterPlayer.playerName);
            emitterStats.head.skadiFreezesCaused++;
        }

        Stats receiverStats = GetMatchStats(receiver.playerName);
        receiverStats.head.skadiFreezesReceived++;
    }

    internal void AddStolenHead(string playerName)
    {
        Stats stats = GetMatchStats(playerName);
        stats.head.stolen++;
    }

    /// <summary>
    /// stumbler may be null, and then only the received stumble is recorded.
    /// </summary>
    internal void AddStumble(PlayerController stumbler, PlayerController stumbled)
    {
        Stats stumbledStats = GetMatchStats(stumbled.playerName);
        stumbledStats.combat.stumblesReceived++;

        if (stumbler != null)
        {
            string stumblerName = stumbler.playerName;
            Stats stumblerStats = GetMatchStats(stumblerName);
            stumblerStats.combat.stumblesCaused++;
        }
    }

    internal void AddSwordAttack(string playerName)
    {
        Stats stats = GetMatchStats(playerName);
        stats.combat.slashAttacks++;
    }

    internal void AddSwordClash(string playerName1, string playerName2)
    {
        Stats player1Stats = GetMatchStats(playerName1);
        player1Stats.combat.swordClashes++;

        Stats player2Stats = GetMatchStats(playerName2);
        player2Stats.combat.swordClashes++;
    }
    
    /// <summary>
    /// Passing TeamColor.Max broadcasts the message to every team slot. Any other value must be a
    /// valid slot index.
    /// </summary>
    internal void AddTeamMessage(TeamColor teamColor, TeamMessageType message)
    {
        if (teamColor == TeamColor.Max)
        {
            for (int i = 0; i < (int)TeamColor.Max; ++i)
                StoreTeamMessage((TeamColor)i, message);
        }
        else
        {
            StoreTeamMessage(teamColor, message);
        }
    }

    /// <summary>
    /// Unlike the single-team overload, this one posts only when the announcement setting is HUD or
    /// HUD_VOICES. Under any other mode it does nothing.
    /// </summary>
    internal void AddTeamMessage(List<TeamColor> teamColors, TeamMessageType message)
    {
        switch (gameSettings.general.announcements)
        {
            case AnnouncementModeType.HUD:
            case AnnouncementModeType.HUD_VOICES:
                {
                    for (int i = 0; i < teamColors.Count; ++i)
                    {
                        AddTeamMessage(teamColors[i], message);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Records the throw time and makes this player the last thrower. Grab, pass, point and freeze
    /// handling depend on both values.
    /// </summary>
    internal void AddThrowingHead(PlayerController player)
    {
        string playerName = player.playerName;
        Stats stats = GetMatchStats(playerName);
        stats.head.thrown++;
        stats.lastThrowHeadTime = Time.time;
        lastThrowingPlayer = player;
    }

    internal void AddThrowingPie(PlayerController player)
    {
        String playerName = player.playerName;
        Stats killerStats = GetMatchStats(playerName);
        killerStats.combat.pies++;

        if (player.IsHuman())
        {
            socialBridge.IncPiesThrown();
        }
    }

    internal void ClearTeamMessage(TeamColor teamColor)
    {
        teamMessage[(int)teamColor] = TeamMessageType.None;
    }

    /// <summary>
    /// Order matters. Scores and star flags must exist before StoreMatchStats adds them to the
    /// totals. Title rules read scores, wins and star counts written by the first two steps.
    /// </summary>
    internal void EndMatch(PointsMatchState matchState)
    {
        ComputeScores();
        StoreMatchStats(matchState);
        AssignPlayerTitles(matchState);
    }

    /// <summary>
    /// Removes the first entry with this name from each list. A name missing from either list
    /// leaves that list unchanged.
    /// </summary>
    internal void DeleteStats(String profile)
    {
        int matchStatIndex = -1;
        int sessionStatIndex = -1;
        for (int i = 0; i < matchStats.Count; ++i)
        {
            if (profile.CompareTo(matchStats[i].playerName) == 0)
            {
                matchStatIndex = i;
                break;
            }
        }

        for (int i = 0; i < sessionStats.Count; ++i)
        {
            if (profile.CompareTo(sessionStats[i].playerName) == 0)
            {
                sessionStatIndex = i;
                break;
            }
        }

        if (0 <= matchStatIndex && matchStatIndex < matchStats.Count)
        {
            matchStats.RemoveAt(matchStatIndex);
        }

        if (0 <= sessionStatIndex && sessionStatIndex < sessionStats.Count)
        {
            sessionStats.RemoveAt(sessionStatIndex);
        }
    }

    /// <summary>
    /// Returns the highest-ranked message stored since the last clear, or None.
    /// </summary>
    internal TeamMessageType GetLastTeamMessage(TeamColor color)
    {
        return teamMessage[(int)color];
    }

    /// <summary>
    /// The score is written by ComputeScores during EndMatch. Asking for an unknown name creates an
    /// empty entry through GetMatchStats.
    /// </summary>
    internal int GetMatchScore(string playerName)
    {
        Stats playerStats = GetMatchStats(playerName);
        return playerStats.general.score;
    }

    /// <summary>
    /// Unknown names get a new entry appended, so every recording method registers a player on
    /// first use and never returns null.
    /// </summary>
    internal Stats GetMatchStats(String playerName)
    {
        Stats stats = null;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            if (matchStats[i].playerName == playerName)
            {
                stats = matchStats[i];
                break;
            }
        }

        if(stats == null)
        {
            stats = AddMatchStats(playerName);
        }

        return stats;
    }

    /// <summary>
    /// Returns null for an unknown name instead of creating one. GetOrCreateSessionStats handles
    /// creation.
    /// </summary>
    internal Stats GetSessionStats(String playerName)
    {
        Stats stats = null;

        for (int i = 0; i < sessionStats.Count; ++i)
        {
            if (playerName.CompareTo(sessionStats[i].playerName) == 0)
            {
                stats = sessionStats[i];
                break;
            }
        }

        return stats;
    }

    /// <summary>
    /// Clears the caller's list, then fills it with references to the live session entries.
    /// </summary>
    internal void GetSessionStats(ref List<Stats> statsList)
    {
        statsList.Clear();
        for (int i = 0; i < sessionStats.Count; ++i)
            statsList.Add(sessionStats[i]);
    }

    internal void InitializeInstance()
    {

    }

    /// <summary>
    /// The flag is set by ComputeScores. Before EndMatch it is only whatever a new Stats starts
    /// with.
    /// </summary>
    internal bool IsStarPlayer(string playerName)
    {
        Stats stats = GetMatchStats(playerName);

        return stats.general.isStarPlayer;
    }

    /// <summary>
    /// Zeroes the thrower's throw time so a later grab cannot count as an autopass, then forgets
    /// the thrower. Does nothing when no throw is pending.
    /// </summary>
    internal void ResetHeadState()
    {
        if (lastThrowingPlayer == null)
        {
            return;
        }

        Stats stats = GetMatchStats(lastThrowingPlayer.playerName);
        stats.lastThrowHeadTime = 0.0f;

        lastThrowingPlayer = null;
    }
    
    internal void SetAgyoAttacker(PlayerController agyoAttacker)
    {
        lastAgyoAttacker = agyoAttacker;
    }

    /// <summary>
    /// ResetHeadState runs after the clear. A thrower still pending from the previous match
    /// therefore gets a fresh entry in the new list.
    /// </summary>
    internal void InitializeMatch()
    {
        matchStats.Clear();
        ClearTeamMessages();
        ResetHeadState();

        startMatchTime = Time.time;
    }

    /// <summary>
    /// AddMatchStats appends without checking for an existing entry. This call should therefore
    /// follow InitializeMatch before any event is recorded, or a name can appear twice and
    /// GetMatchStats updates only the first copy.
    /// </summary>
    internal void InitializeMatchStats()
    {
        PlayerManager players = SceneController.instance.matchController.playerManager;

        for(int i = 0; i < players.players.Count; ++i)
        {
            AddMatchStats(players.players[i].playerName);
        }
    }

    void ClearTeamMessages()
    {
        for (int i = 0; i < teamMessage.Length; ++i)
        {
            teamMessage[i] = TeamMessageType.None;
        }
    }

    /// <summary>
    /// The first pass computes each score and the maximum. The second marks every player tied at
    /// that maximum as a star player, then derives the remaining stats. For example, scores 9, 9
    /// and 4 make two star players.
    /// </summary>
    void ComputeScores()
    {
        int maxScore = int.MinValue;
        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];
            stats.general.score =
                stats.general.points * POINTS_PER_GOAL +
                stats.combat.kills * POINTS_PER_KILL +
                stats.combat.deaths * POINTS_PER_DEATH;

            if (stats.general.score > maxScore)
                maxScore = stats.general.score;
        }

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];
            if (stats.general.score == maxScore)
                stats.general.isStarPlayer = true;

            stats.ComputeDerivedStats();
        }
    }

    /// <summary>
    /// Creates the session entry the first time a player finishes a match.
    /// </summary>
    Stats GetOrCreateSessionStats(String playerName)
    {
        Stats stats = GetSessionStats(playerName);

        if (stats == null)
        {
            // Create Stats
            stats = new Stats();
            stats.playerName = playerName;

            // Add profile Stats
            sessionStats.Add(stats);
        }

        return stats;
    }

    /// <summary>
    /// Only capture-the-head matches have plinths. Plinths whose parent object is inactive in the
    /// hierarchy are ignored, and the first plinth in range returns true.
    /// </summary>
    internal bool IsCloseToGoal(PlayerController player)
    {
        TeamColor color = player.teamColor;
        MatchController matchController = SceneController.instance.matchController;

        if (matchController.matchType != MatchType.CTH) return false;

        List<Base> plinths = ((MatchController_CTH)matchController).GetTeamPlinths(color);
        if (plinths == null) return false;

        for (int i = 0; i < plinths.Count; ++i)
        {
            Base plinth = plinths[i];

            if (!plinth.transform.parent.gameObject.activeInHierarchy)
            {
                continue;
            }

            if (AIHelpers.IsOnRange(plinth.transform.position, player.model.position, RANGE_SQR_CLOSEGOAL))
            {
                return true;
            }
        }

        return false;
    }

    Stats AddMatchStats(String playerName)
    {
        Stats stats = new Stats();
        stats.playerName = playerName;
        matchStats.Add(stats);
        return stats;
    }

    /// <summary>
    /// Counts entries whose latest double kill was under 0.5 s ago. Only when exactly two such
    /// players exist does each of their teams get the double-double message. For example, doubles
    /// at 30.0 and 30.2 seen at 30.3 both qualify.
    /// </summary>
    void PostProcessDeaths()
    {
        // Check double-double
        // When more than one double get their statistics updated at
        // the same time
        int totalDoubles = 2;
        int matchedDoubles = 0;
        for (int i = 0; i < matchStats.Count; ++i)
        {
            if (Time.time - matchStats[i].combat.lastDoubleKill < THRESHOLD_MULTIKILL)
            {
                matchedDoubles++;
            }
        }

        if (totalDoubles != matchedDoubles) return;

        TeamColor teamColor = TeamColor.None;
        PlayerManager playerManager = SceneController.instance.matchController.playerManager;
        for (int i = 0; i < matchStats.Count; ++i)
        {
            if (Time.time - matchStats[i].combat.lastDoubleKill < THRESHOLD_MULTIKILL)
            {
                teamColor = playerManager.GetTeamColor(matchStats[i].playerName);
                AddTeamMessage(teamColor, TeamMessageType.DoubleDoubleKill);
            }
        }
    }

    /// <summary>
    /// The window is measured from the first kill of a streak, because lastMultiKillTime is set
    /// only when a streak starts. For example, kills at 10.0, 10.3 and 10.45 make a double and then
    /// a triple, while a kill at 10.6 starts a new streak. Only the second, third and fourth kills
    /// of a streak return true; later ones post nothing.
    /// </summary>
    bool ProcessMultiKills(PlayerController dead, PlayerController killer, AttackedWith attackedWith)
    {
        bool isMultikill = false;

        Stats killerStats = GetMatchStats(killer.playerName);
        if (dead.teamColor != killer.teamColor)
        {
            killerStats.combat.kills++;
        }

        // Check if is a multikill
        if (Time.time - killerStats.lastMultiKillTime < THRESHOLD_MULTIKILL)
        {
            // Update messages
            killerStats.combat.multiKills++;
            switch (killerStats.combat.multiKills)
            {
                case 2:
                    AddTeamMessage(killer.teamColor, TeamMessageType.DoubleKill);

                    killerStats.combat.lastDoubleKill = Time.time;
                    killerStats.combat.doubleKills++;
                    isMultikill = true;
                    break;
                case 3:
                    AddTeamMessage(killer.teamColor, TeamMessageType.TripleKill);
                    killerStats.combat.tripleKills++;
                    isMultikill = true;
                    break;
                case 4:
                    AddTeamMessage(killer.teamColor, TeamMessageType.Masacre);
                    killerStats.combat.masacres++;
                    isMultikill = true;
                    break;
            }
        }
        else
        {
            killerStats.lastMultiKillTime = Time.time;
            killerStats.combat.multiKills = 1;
        }

        return isMultikill;
    }

    /// <summary>
    /// Updates match-played counters and social checks first. It then closes each player's survival
    /// span and adds battle time, matches, star count and win or loss. Finally each match entry is
    /// combined into the session totals and, where a profile exists, into the profile.
    /// </summary>
    private void StoreMatchStats(PointsMatchState matchState)
    {
        PlayerManager playerManager = SceneController.instance.matchController.playerManager;

        int matchesPlayed = socialBridge.GetMatchesPlayed();
        // The count from before and after the increment is passed to the unlocker to check new
        // unlocks.
        int newMatchesPlayed = socialBridge.IncMatchesPlayed();
        unlocker.CheckIfNewMatchPlayedUnlocksAnything(matchesPlayed, newMatchesPlayed);

        float matchDuration = matchState.GetMatchDuration();

        TeamColor winningTeamColor = matchState.GetMatchLeader();
        GameTeam winningTeam = playerManager.GetTeam(winningTeamColor);

        // Total Battle Times
        if (winningTeam != null && winningTeam.HasHumanPlayers())
        {
            socialBridge.CheckNoColor(matchDuration);
        }

        socialBridge.CheckForGodsSake(matchDuration);

        if (winningTeam != null && playerManager.GetNumberOfTeams() == 2)
        {
            socialBridge.CheckIWorkAlone(winningTeam);
        }

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            // Closes each player's final survival span at match end, so a player who never died
            // gets the whole match duration.
            UpdateMaxSurvivalTime(ref stats);

            stats.general.battleTime += matchDuration;
            stats.general.matches++;
            stats.general.starPlayer += stats.general.isStarPlayer ? 1 : 0;

            // With no winning team found, neither wins nor losses are counted for anyone.
            if (winningTeam != null)
            {
                if (winningTeam.HasPlayer(stats.playerName))
                {
                    stats.general.wins++;
                    stats.general.perfects += matchState.IsPerfect() ? 1 : 0;
                }
                else
                {
                    stats.general.loses++;
                }
            }
           

            GetOrCreateSessionStats(stats.playerName).Combine(stats);

            // Update player stats
            ProfileData profile = profileManager.GetProfile(stats.playerName);
            // Players without a profile contribute only to the session totals.
            if (profile != null)
            {
                profile.stats.Combine(stats);
            }
        }
    }

    /// <summary>
    /// Relies on the declaration order of TeamMessageType: a message replaces the stored one only
    /// when its value is higher. For example, a higher-ranked message already stored blocks a lower
    /// one until ClearTeamMessage.
    /// </summary>
    private void StoreTeamMessage(TeamColor teamColor, TeamMessageType message)
    {
        TeamMessageType lastMessage = teamMessage[(int)teamColor];
        if (lastMessage < message)
            teamMessage[(int)teamColor] = message;
    }
    
    /// <summary>
    /// A lastDeathTime of 0 means no earlier death this match, so the span is measured from
    /// startMatchTime. For example, a match starting at 100 with deaths at 130 and 150 gives 30,
    /// then 20, and the maximum stays 30.
    /// </summary>
    void UpdateMaxSurvivalTime(ref Stats stats)
    {
        float currentTime = Time.time;
        if (stats.lastDeathTime == 0.0f)
        {
            stats.death.maxSurvivalTime = currentTime - startMatchTime;
        }
        else
        {
            float survivalTime = currentTime - stats.lastDeathTime;
            if (stats.death.maxSurvivalTime < survivalTime)
            {
                stats.death.maxSurvivalTime = survivalTime;
            }
        }
        
        stats.lastDeathTime = currentTime;
    }
}
