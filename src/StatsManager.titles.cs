/*
 * Awards end-of-match titles by running rules over the match entries. InitializeTitleProcessor
 * maps each TitleType to a rule, and AssignPlayerTitles calls every rule with the finished match
 * state, after scores, star counts and wins have been stored. Most rules give the title to the one
 * player with the highest value of a single counter, and to nobody when the top value is tied.
 * Others award every player meeting a condition, and some apply only in certain match types or
 * team layouts. ConsolationPrize gives a title to players who have none, so its result depends on
 * the rules that ran before it.
 */
using System;
using System.Linq;

public partial class StatsManager
{
    /// <summary>
    /// Runs every registered rule once, in the dictionary's enumeration order, appending to each
    /// entry's titles list.
    /// </summary>
    internal void AssignPlayerTitles(PointsMatchState matchState)
    {
        foreach (var pair in tasks)
        {
            var procesor = pair.Value;
            procesor(pair.Key, matchState);
        }
    }

    /// <summary>
    /// Called from Start. A second call would throw, because Dictionary.Add rejects a key already
    /// present.
    /// </summary>
    internal void InitializeTitleProcessor()
    {
        tasks.Add(TitleType.StarPlayer, ProcessStarPlayer);
        tasks.Add(TitleType.TeamPlayer, ProcessTeamPlayer);
        tasks.Add(TitleType.Defender, ProcessDefender);
        tasks.Add(TitleType.CouchPotato, ProcessCouchPotato);
        tasks.Add(TitleType.Loser, ProcessLoser);
        tasks.Add(TitleType.MaxLoser, ProcessMaxLoser);
        tasks.Add(TitleType.MyPresenceIsEnough, ProcessMyPresenceIsEnough);
        tasks.Add(TitleType.StreetFighter, ProcessStreetFighter);
        tasks.Add(TitleType.UltraStreetFighter, ProcessUltraStreetFighter);
        tasks.Add(TitleType.Soloist, ProcessSoloist);
        tasks.Add(TitleType.Chosen, ProcessChosen);
        tasks.Add(TitleType.Crusher, ProcessCrusher);

        // Deaths
        tasks.Add(TitleType.CursedByTheGods, ProcessCursedByTheGods);
        tasks.Add(TitleType.TunnelVision, ProcessTunnelVision);
        tasks.Add(TitleType.Bullseye, ProcessBullseye);
        tasks.Add(TitleType.Newbie, ProcessNewbie);
        tasks.Add(TitleType.CantDodgeThat, ProcessCantDodgeThat);
        tasks.Add(TitleType.Clumsy, ProcessClumsy);
        tasks.Add(TitleType.Fakir, ProcessFakir);
        tasks.Add(TitleType.RespawnAddict, ProcessRespawnAddict);

        // Head
        tasks.Add(TitleType.ForeverAlone, ProcessForeverAlone);
        tasks.Add(TitleType.HeadHater, ProcessHeadHater);
        tasks.Add(TitleType.SlipperyHands, ProcessSlipperyHands);
        tasks.Add(TitleType.KindSoul, ProcessKindSoul);
        tasks.Add(TitleType.AirPlayer, ProcessAirPlayer);
        tasks.Add(TitleType.ProPlayer, ProcessProPlayer);
        tasks.Add(TitleType.PersonalAssistant, ProcessPersonalAssistant);
        tasks.Add(TitleType.TheHeadIsMine, ProcessTheHeadIsMine);
        tasks.Add(TitleType.AerialPlayer, ProcessAerialPlayer);
        tasks.Add(TitleType.LiveOnTheEdge, ProcessLiveOnTheEdge);
        tasks.Add(TitleType.IWasThere, ProcessIWasThere);

        // Player
        tasks.Add(TitleType.Antisocial, ProcessAntisocial);
        tasks.Add(TitleType.DoubleKill, ProcessDoubleKill);
        tasks.Add(TitleType.TripleKill, ProcessTripleKill);
        tasks.Add(TitleType.Kamikaze, ProcessKamikaze);
        tasks.Add(TitleType.AerialWarfare, ProcessAerialWarfare);
        tasks.Add(TitleType.Piedler, ProcessPiedler);
        tasks.Add(TitleType.Slasher, ProcessSlasher);
        tasks.Add(TitleType.Slider, ProcessSlider);
        tasks.Add(TitleType.GodBlessed, ProcessGodBlessed);

        // Body
        tasks.Add(TitleType.BreakDancer, ProcessBreakDancer);
        tasks.Add(TitleType.Stumbler, ProcessStumbler);
        tasks.Add(TitleType.Unbreakable, ProcessUnbreakable);
        tasks.Add(TitleType.Invincible, ProcessInvincible);
        tasks.Add(TitleType.Survivor, ProcessSurvivor);
        tasks.Add(TitleType.PieKeeper, ProcessPieKeeper);
        tasks.Add(TitleType.DidntSeeTheDots, ProcessDidntSeeTheDots);
        tasks.Add(TitleType.AbnegatedBaker, ProcessAbnegatedBaker);
        tasks.Add(TitleType.AnEyeForAnEye, ProcessAnEyeForAnEye);
        tasks.Add(TitleType.Baker, ProcessBaker);

        // This rule inspects how many titles each player already has, so it needs the other rules
        // to have run before it.
        tasks.Add(TitleType.ConsolationPrize, ProcessConsolationPrize);
    }

    /// <summary>
    /// Shared pattern for the single-winner rules. A strictly larger value takes the lead. A value
    /// equal to the current maximum cancels the candidate but keeps the maximum, so only a later,
    /// larger value restores one. Values 3, 3, 5 award the third player; values 5, 3, 5 award
    /// nobody. With a single player, the title is given even when the counter is zero.
    /// </summary>
    private void ProcessCursedByTheGods(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int headsTotal = stats.death.headsTotal;
            if (maxCandidate < headsTotal)
            {
                foundCandidate = i;
                maxCandidate = headsTotal;
            }
            else if (maxCandidate == headsTotal)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over deaths by jump attack.
    /// </summary>
    private void ProcessTunnelVision(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int jumpAttack = stats.death.jumpAttack;
            if (maxCandidate < jumpAttack)
            {
                foundCandidate = i;
                maxCandidate = jumpAttack;
            }
            else if (maxCandidate == jumpAttack)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over deaths by explosion. AddDeath records those for
    /// self-inflicted explosions too.
    /// </summary>
    private void ProcessBullseye(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int explosion = stats.death.explosion;
            if (maxCandidate < explosion)
            {
                foundCandidate = i;
                maxCandidate = explosion;
            }
            else if (maxCandidate == explosion)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over deaths by sword slash.
    /// </summary>
    private void ProcessNewbie(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int slash = stats.death.slash;
            if (maxCandidate < slash)
            {
                foundCandidate = i;
                maxCandidate = slash;
            }
            else if (maxCandidate == slash)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over deaths by dash attack.
    /// </summary>
    private void ProcessCantDodgeThat(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int dash = stats.death.dash;
            if (maxCandidate < dash)
            {
                foundCandidate = i;
                maxCandidate = dash;
            }
            else if (maxCandidate == dash)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over the suicides counted in AddDeath.
    /// </summary>
    private void ProcessClumsy(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int suicides = stats.combat.suicides;
            if (maxCandidate < suicides)
            {
                foundCandidate = i;
                maxCandidate = suicides;
            }
            else if (maxCandidate == suicides)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over the environmentTotal death figure kept on Stats.
    /// </summary>
    private void ProcessFakir(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int environmentTotal = stats.death.environmentTotal;
            if (maxCandidate < environmentTotal)
            {
                foundCandidate = i;
                maxCandidate = environmentTotal;
            }
            else if (maxCandidate == environmentTotal)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over the deathTotal figure kept on Stats.
    /// </summary>
    private void ProcessRespawnAddict(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int deathTotal = stats.death.deathTotal;
            if (maxCandidate < deathTotal)
            {
                foundCandidate = i;
                maxCandidate = deathTotal;
            }
            else if (maxCandidate == deathTotal)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over autopasses. The title is then withheld when the leader's
    /// team has fewer than two players.
    /// </summary>
    private void ProcessForeverAlone(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int autopass = stats.head.autopass;
            if (maxCandidate < autopass)
            {
                foundCandidate = i;
                maxCandidate = autopass;
            }
            else if (maxCandidate == autopass)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            var playerManager = SceneController.instance.matchController.playerManager;
            string playerName = matchStats[foundCandidate].playerName;
            TeamColor teamColor = playerManager.GetTeamColor(playerName);
            int playersInTeam = playerManager.GetNumberOfPlayersInTeam(teamColor);

            // A team of one is skipped, because a player alone can only pass to themselves.
            if (2 <= playersInTeam)
            {
                matchStats[foundCandidate].titles.Add(type);
            }
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over heads sent out of bounds.
    /// </summary>
    private void ProcessHeadHater(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int outOfBounds = stats.head.outOfBounds;
            if (maxCandidate < outOfBounds)
            {
                foundCandidate = i;
                maxCandidate = outOfBounds;
            }
            else if (maxCandidate == outOfBounds)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over heads lost, which AddLostHead counts on every death while
    /// carrying.
    /// </summary>
    private void ProcessSlipperyHands(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int lost = stats.head.lost;
            if (maxCandidate < lost)
            {
                foundCandidate = i;
                maxCandidate = lost;
            }
            else if (maxCandidate == lost)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over given points counted in AddHeadPoint.
    /// </summary>
    private void ProcessKindSoul(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int givenPoints = stats.general.givenPoints;
            if (maxCandidate < givenPoints)
            {
                foundCandidate = i;
                maxCandidate = givenPoints;
            }
            else if (maxCandidate == givenPoints)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over interceptions made while jumping.
    /// </summary>
    private void ProcessAirPlayer(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int airInterceptions = stats.head.airInterceptions;
            if (maxCandidate < airInterceptions)
            {
                foundCandidate = i;
                maxCandidate = airInterceptions;
            }
            else if (maxCandidate == airInterceptions)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over alley-oops scored.
    /// </summary>
    private void ProcessProPlayer(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int alliups = stats.general.alliups;
            if (maxCandidate < alliups)
            {
                foundCandidate = i;
                maxCandidate = alliups;
            }
            else if (maxCandidate == alliups)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over assists credited to the last thrower.
    /// </summary>
    private void ProcessPersonalAssistant(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int assists = stats.general.assists;
            if (maxCandidate < assists)
            {
                foundCandidate = i;
                maxCandidate = assists;
            }
            else if (maxCandidate == assists)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over air and ground interceptions added together. For example,
    /// 2 + 3 gives 5.
    /// </summary>
    private void ProcessTheHeadIsMine(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int totalInterceptions = stats.head.airInterceptions + stats.head.groundInterceptions;
            if (maxCandidate < totalInterceptions)
            {
                foundCandidate = i;
                maxCandidate = totalInterceptions;
            }
            else if (maxCandidate == totalInterceptions)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over receptions made while jumping.
    /// </summary>
    private void ProcessAerialPlayer(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int airReceptions = stats.head.airReceptions;
            if (maxCandidate < airReceptions)
            {
                foundCandidate = i;
                maxCandidate = airReceptions;
            }
            else if (maxCandidate == airReceptions)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over the lineSaves counter.
    /// </summary>
    private void ProcessLiveOnTheEdge(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int lineSaves = stats.general.lineSaves;
            if (maxCandidate < lineSaves)
            {
                foundCandidate = i;
                maxCandidate = lineSaves;
            }
            else if (maxCandidate == lineSaves)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over air and ground receptions added together, despite the
    /// local variable's name.
    /// </summary>
    private void ProcessIWasThere(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int groundReceptions = stats.head.airReceptions + stats.head.groundReceptions;
            if (maxCandidate < groundReceptions)
            {
                foundCandidate = i;
                maxCandidate = groundReceptions;
            }
            else if (maxCandidate == groundReceptions)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over team kills.
    /// </summary>
    private void ProcessAntisocial(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int teamKills = stats.combat.teamKills;
            if (maxCandidate < teamKills)
            {
                foundCandidate = i;
                maxCandidate = teamKills;
            }
            else if (maxCandidate == teamKills)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over double kills.
    /// </summary>
    private void ProcessDoubleKill(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int doubleKills = stats.combat.doubleKills;
            if (maxCandidate < doubleKills)
            {
                foundCandidate = i;
                maxCandidate = doubleKills;
            }
            else if (maxCandidate == doubleKills)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over triple kills.
    /// </summary>
    private void ProcessTripleKill(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int tripleKills = stats.combat.tripleKills;
            if (maxCandidate < tripleKills)
            {
                foundCandidate = i;
                maxCandidate = tripleKills;
            }
            else if (maxCandidate == tripleKills)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over four-kill streaks counted as masacres.
    /// </summary>
    private void ProcessKamikaze(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int masacres = stats.combat.masacres;
            if (maxCandidate < masacres)
            {
                foundCandidate = i;
                maxCandidate = masacres;
            }
            else if (maxCandidate == masacres)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over kills by jump attack.
    /// </summary>
    private void ProcessAerialWarfare(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int jumpAttackKills = stats.combat.jumpAttackKills;
            if (maxCandidate < jumpAttackKills)
            {
                foundCandidate = i;
                maxCandidate = jumpAttackKills;
            }
            else if (maxCandidate == jumpAttackKills)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over pie kills, which exclude self-inflicted explosions.
    /// </summary>
    private void ProcessPiedler(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int pieKills = stats.combat.pieKills;
            if (maxCandidate < pieKills)
            {
                foundCandidate = i;
                maxCandidate = pieKills;
            }
            else if (maxCandidate == pieKills)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over kills by sword slash.
    /// </summary>
    private void ProcessSlasher(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int slashKills = stats.combat.slashKills;
            if (maxCandidate < slashKills)
            {
                foundCandidate = i;
                maxCandidate = slashKills;
            }
            else if (maxCandidate == slashKills)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over kills by dash attack.
    /// </summary>
    private void ProcessSlider(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int dashKills = stats.combat.dashKills;
            if (maxCandidate < dashKills)
            {
                foundCandidate = i;
                maxCandidate = dashKills;
            }
            else if (maxCandidate == dashKills)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over the headKills counter.
    /// </summary>
    private void ProcessGodBlessed(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int headKills = stats.combat.headKills;
            if (maxCandidate < headKills)
            {
                foundCandidate = i;
                maxCandidate = headKills;
            }
            else if (maxCandidate == headKills)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// In capture-the-head and KOH matches, every player on the winning side who scored no points
    /// gets the title. wins comes from this match's entry, so it is 0 or 1 here.
    /// </summary>
    private void ProcessTeamPlayer(TitleType type, PointsMatchState matchState)
    {
        switch (MatchSettings.instance.matchType)
        {
            case MatchType.CTH:
            case MatchType.KOH:
                {
                    for (int i = 0; i < matchStats.Count; ++i)
                    {
                        Stats stats = matchStats[i];

                        if (stats.general.wins == 0) continue;

                        int points = stats.general.points;
                        if (points == 0)
                        {
                            matchStats[i].titles.Add(type);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Only in HHS matches. Every winning player with no cross-team kills gets the title.
    /// </summary>
    private void ProcessDefender(TitleType type, PointsMatchState matchState)
    {
        MatchType matchType = MatchSettings.instance.matchType;

        if (matchType != MatchType.HHS) return;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];
            if (stats.general.wins > 0 && stats.combat.kills == 0)
            {
                matchStats[i].titles.Add(type);
            }
        }
    }

    /// <summary>
    /// Only in HHS matches. Every winning player with no cross-team kills gets the title.
    /// </summary>
    private void ProcessCouchPotato(TitleType type, PointsMatchState matchState)
    {
        MatchType matchType = MatchSettings.instance.matchType;

        if (matchType != MatchType.HHS) return;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];
            if (stats.general.wins > 0 && stats.combat.kills == 0)
            {
                matchStats[i].titles.Add(type);
            }
        }
    }

    /// <summary>
    /// Applies only when there is a leader, exactly two teams, a winning team of at most one player
    /// and exactly two enemies. Every player without a win gets the title.
    /// </summary>
    private void ProcessLoser(TitleType type, PointsMatchState matchState)
    {
        TeamColor winningTeam = matchState.GetMatchLeader();
        if (winningTeam == TeamColor.None) return;

        PlayerManager playerManager = SceneController.instance.matchController.playerManager;
        if (playerManager.GetNumberOfTeams() != 2) return;

        GameTeam winningGameTeam = playerManager.GetTeam(winningTeam);
        if (1 < winningGameTeam.players.Count) return;

        var enemies = winningGameTeam.enemies;
        if (enemies.Count != 2) return;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];
            if (stats.general.wins == 0)
            {
                matchStats[i].titles.Add(type);
            }
        }
    }

    /// <summary>
    /// Same gating as ProcessLoser, but the lone winner must face exactly three enemies.
    /// </summary>
    private void ProcessMaxLoser(TitleType type, PointsMatchState matchState)
    {
        TeamColor winningTeam = matchState.GetMatchLeader();
        if (winningTeam == TeamColor.None) return;

        PlayerManager playerManager = SceneController.instance.matchController.playerManager;

        int numOfTeams = playerManager.GetNumberOfTeams();
        if (numOfTeams != 2) return;

        GameTeam winningGameTeam = playerManager.GetTeam(winningTeam);
        if (1 < winningGameTeam.players.Count) return;

        var enemies = winningGameTeam.enemies;
        if (enemies.Count != 3) return;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];
            if (stats.general.wins == 0)
            {
                matchStats[i].titles.Add(type);
            }
        }
    }

    /// <summary>
    /// Unlike the single-winner rules, ties are kept: every player sharing the lowest score gets
    /// the title. For example, scores 4, -1 and -1 award the last two. An empty list awards
    /// nothing.
    /// </summary>
    private void ProcessMyPresenceIsEnough(TitleType type, PointsMatchState matchState)
    {
        int minScore = int.MaxValue;

        candidates.Clear();
        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int score = stats.general.score;
            if (score < minScore)
            {
                candidates.Clear();
                candidates.Add(i);
                minScore = score;
            }
            else if (minScore == score)
            {
                candidates.Add(i);
            }
        }

        for (int i = 0; i < candidates.Count; ++i)
        {
            matchStats[candidates[i]].titles.Add(type);
        }
    }

    /// <summary>
    /// starPlayer on a match entry is raised by StoreMatchStats from the flag set in ComputeScores,
    /// so every player tied for the top score qualifies.
    /// </summary>
    void ProcessStarPlayer(TitleType type, PointsMatchState matchState)
    {
        for (int i = 0; i < matchStats.Count; ++i)
        {
            if (0 < matchStats[i].general.starPlayer)
            {
                matchStats[i].titles.Add(type);
            }
        }
    }

    /// <summary>
    /// Same gating as ProcessLoser, but the title goes to the first entry with a win, and the loop
    /// stops there.
    /// </summary>
    void ProcessStreetFighter(TitleType type, PointsMatchState matchState)
    {
        TeamColor winningTeam = matchState.GetMatchLeader();
        if (winningTeam == TeamColor.None) return;

        PlayerManager playerManager = SceneController.instance.matchController.playerManager;

        int numOfTeams = playerManager.GetNumberOfTeams();
        if (numOfTeams != 2) return;

        GameTeam winningGameTeam = playerManager.GetTeam(winningTeam);
        if (1 < winningGameTeam.players.Count) return;

        var enemies = winningGameTeam.enemies;
        if (enemies.Count != 2) return;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];
            if (stats.general.wins != 0)
            {
                matchStats[i].titles.Add(type);
                break;
            }
        }
    }

    /// <summary>
    /// Same gating as ProcessMaxLoser, but the title goes to the first entry with a win, and the
    /// loop stops there.
    /// </summary>
    void ProcessUltraStreetFighter(TitleType type, PointsMatchState matchState)
    {
        TeamColor winningTeam = matchState.GetMatchLeader();
        if (winningTeam == TeamColor.None) return;

        PlayerManager playerManager = SceneController.instance.matchController.playerManager;

        int numOfTeams = playerManager.GetNumberOfTeams();
        if (numOfTeams != 2) return;

        GameTeam winningGameTeam = playerManager.GetTeam(winningTeam);
        if (1 < winningGameTeam.players.Count) return;

        var enemies = winningGameTeam.enemies;
        if (enemies.Count != 3) return;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];
            if (stats.general.wins != 0)
            {
                matchStats[i].titles.Add(type);
                break;
            }
        }
    }

    /// <summary>
    /// In capture-the-head and KOH matches, a winning team of two or more players must have exactly
    /// one member who scored. That member gets the title. A second scorer, or a member with no
    /// match entry, ends the rule with no award.
    /// </summary>
    private void ProcessSoloist(TitleType type, PointsMatchState matchState)
    {
        switch (MatchSettings.instance.matchType)
        {
            case MatchType.CTH:
            case MatchType.KOH:
                TeamColor winningTeamColor = matchState.GetMatchLeader();
                if (winningTeamColor == TeamColor.None) break;

                PlayerManager playerManager = SceneController.instance.matchController.playerManager;
                GameTeam winningTeam = playerManager.GetTeam(winningTeamColor);

                if (winningTeam.players.Count <= 1) break;

                Stats soloStats = null;
                for (int i = 0; i < winningTeam.players.Count; ++i)
                {
                    //From PlayerController
                    Stats stats = GetPlayerStats(winningTeam.players[i]);
                    if (stats == null) return;

                    int points = stats.general.points;
                    if (points == 0) continue;

                    if (soloStats != null)
                    {
                        return;
                    }

                    soloStats = stats;
                }

                if (soloStats != null)
                {
                    soloStats.titles.Add(type);
                }

                break;
        }
    }

    /// <summary>
    /// Looks up an entry without creating one, so ProcessSoloist can tell a missing player from a
    /// player with zero points.
    /// </summary>
    Stats GetPlayerStats(PlayerController player)
    {
        for (int i = 0; i < matchStats.Count; ++i)
        {
            if (matchStats[i].playerName.CompareTo(player.playerName) == 0)
            {
                return matchStats[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Only in HHS matches. Every player with no deaths gets the title.
    /// </summary>
    private void ProcessChosen(TitleType type, PointsMatchState matchState)
    {
        if (MatchSettings.instance.matchType != MatchType.HHS) return;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];
            if (stats.death.deathTotal == 0)
            {
                matchStats[i].titles.Add(type);
            }
        }
    }

    /// <summary>
    /// The leader needs a margin of at least 5 over every other team slot. In a single-round match
    /// that margin is in current round points; otherwise it is in rounds won. For example, leader
    /// 12 against 7 passes, since 7 &gt; 7 is false, while 8 fails. When the margin holds, every
    /// player with a win gets the title.
    /// </summary>
    private void ProcessCrusher(TitleType type, PointsMatchState matchState)
    {
        int lowThold = 5;

        // Is there any winner?
        TeamColor matchLeaderColor = matchState.GetMatchLeader();
        if (matchLeaderColor == TeamColor.None) return;

        // Check rounds or points
        int roundsPerMatch = matchState.roundsPerMatch;
        bool hasAdvantage = true;
        if (roundsPerMatch == 1)
        {
            int leaderPoints = matchState.GetCurrentRoundPoints(matchLeaderColor);

            // Traverse teams
            for (int i = 0; i < (int)TeamColor.Max; ++i)
            {
                if (matchLeaderColor == (TeamColor)i) continue;

                // If any has more points, disable title
                if (matchState.GetCurrentRoundPoints((TeamColor)i) > leaderPoints - lowThold)
                {
                    hasAdvantage = false;
                }
            }
        }
        else
        {
            int leaderRounds = matchState.GetRounds(matchLeaderColor);

            // Traverse teams
            for (int i = 0; i < (int)TeamColor.Max; ++i)
            {
                if (matchLeaderColor == (TeamColor)i) continue;

                // If any has more points, disable title
                if (matchState.GetRounds((TeamColor)i) > leaderRounds - lowThold)
                {
                    hasAdvantage = false;
                }
            }
        }

        // Assign title
        if (hasAdvantage)
        {
            for (int i = 0; i < matchStats.Count; ++i)
            {
                Stats stats = matchStats[i];
                if (stats.general.wins != 0)
                {
                    matchStats[i].titles.Add(type);
                }
            }
        }
    }

    /// <summary>
    /// Gives the title to every player whose titles list is still empty when this rule runs.
    /// </summary>
    private void ProcessConsolationPrize(TitleType type, PointsMatchState matchState)
    {
        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int titles = stats.titles.Count;
            if (titles == 0)
            {
                matchStats[i].titles.Add(type);
            }
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over stumbles received.
    /// </summary>
    private void ProcessBreakDancer(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int stumblesReceived = stats.combat.stumblesReceived;
            if (maxCandidate < stumblesReceived)
            {
                foundCandidate = i;
                maxCandidate = stumblesReceived;
            }
            else if (maxCandidate == stumblesReceived)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over stumbles caused.
    /// </summary>
    private void ProcessStumbler(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int stumblesCaused = stats.combat.stumblesCaused;
            if (maxCandidate < stumblesCaused)
            {
                foundCandidate = i;
                maxCandidate = stumblesCaused;
            }
            else if (maxCandidate == stumblesCaused)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Every player with no deaths gets the title, and several players can share it.
    /// </summary>
    private void ProcessUnbreakable(TitleType type, PointsMatchState matchState)
    {
        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int deathTotal = stats.death.deathTotal;
            if (deathTotal == 0)
            {
                matchStats[i].titles.Add(type);
            }
        }
    }

    /// <summary>
    /// Every player with no deaths and at least one cross-team kill gets the title.
    /// </summary>
    private void ProcessInvincible(TitleType type, PointsMatchState matchState)
    {
        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            if (stats.death.deathTotal == 0 && 0 < stats.combat.kills)
            {
                matchStats[i].titles.Add(type);
            }
        }
    }

    /// <summary>
    /// Same tie-cancelling pattern with float values, over the longest survival span. Only exactly
    /// equal times count as a tie.
    /// </summary>
    private void ProcessSurvivor(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        float maxCandidate = float.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            float maxSurvivalTime = stats.death.maxSurvivalTime;
            if (maxCandidate < maxSurvivalTime)
            {
                foundCandidate = i;
                maxCandidate = maxSurvivalTime;
            }
            else if (maxCandidate == maxSurvivalTime)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// The title goes only to a sole player who threw no pies. Finding a second such player cancels
    /// it and stops the scan. For example, pie counts 0, 2 and 5 award the first player, while 0, 0
    /// and 5 award nobody.
    /// </summary>
    private void ProcessPieKeeper(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int pies = stats.combat.pies;
            if (pies == 0)
            {
                if (foundCandidate == -1) foundCandidate = i;
                else
                {
                    foundCandidate = -1;
                    break;
                }
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Every player with at least three failed pies gets the title, and several players can share
    /// it.
    /// </summary>
    private void ProcessDidntSeeTheDots(TitleType type, PointsMatchState matchState)
    {
        int throlPieFails = 3;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int pieFails = stats.combat.pieFails;
            if (throlPieFails <= pieFails)
            {
                matchStats[i].titles.Add(type);
            }
        }
    }

    /// <summary>
    /// Mirror of the tie-cancelling pattern for a minimum: the lowest pieAccuracy wins, and an
    /// equal value cancels the candidate.
    /// </summary>
    private void ProcessAbnegatedBaker(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int minCandidate = int.MaxValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int pieAccuracy = stats.combat.pieAccuracy;
            if (pieAccuracy < minCandidate)
            {
                foundCandidate = i;
                minCandidate = pieAccuracy;
            }
            else if (minCandidate == pieAccuracy)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over pies deflected.
    /// </summary>
    private void ProcessAnEyeForAnEye(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int deflects = stats.combat.deflects;
            if (maxCandidate < deflects)
            {
                foundCandidate = i;
                maxCandidate = deflects;
            }
            else if (maxCandidate == deflects)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

    /// <summary>
    /// Same tie-cancelling maximum, over pies thrown.
    /// </summary>
    private void ProcessBaker(TitleType type, PointsMatchState matchState)
    {
        int foundCandidate = -1;
        int maxCandidate = int.MinValue;

        for (int i = 0; i < matchStats.Count; ++i)
        {
            Stats stats = matchStats[i];

            int pies = stats.combat.pies;
            if (maxCandidate < pies)
            {
                foundCandidate = i;
                maxCandidate = pies;
            }
            else if (maxCandidate == pies)
            {
                foundCandidate = -1;
            }
        }

        if (foundCandidate != -1)
        {
            matchStats[foundCandidate].titles.Add(type);
        }
    }

}
