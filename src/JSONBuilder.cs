/*
 * Converts Stats to and from JSONObject trees. PackStats writes four sub-objects, general, combat,
 * death and head, with one numeric field per counter; UnpackStats reads the same keys back, turns
 * any missing field into zero and calls ComputeDerivedStats on each section so derived values are
 * rebuilt rather than stored. Pack and unpack of a section must use identical key strings,
 * including the few that differ from the field name, or a round trip silently turns that value
 * into zero.
 */
using UnityEngine;

public static class JSONBuilder 
{
	/// <summary>
	/// The four section keys written here are the ones UnpackStats reads back.
	/// </summary>
	public static JSONObject PackStats(Stats stats)
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);

		data.AddField("general", PackGeneralStats(stats.general));
		data.AddField("combat", PackCombatStats(stats.combat));
		data.AddField("death", PackDeathStats(stats.death));
		data.AddField("head", PackHeadStats(stats.head));

		return data;
	}


	/// <summary>
	/// playerName is not in the JSON and comes from the caller. Fields inside a section may be
	/// missing, but the four section objects are read without a HasField check.
	/// </summary>
	public static Stats UnpackStats(string playerName, JSONObject data)
	{
		Stats stats = new Stats();

		stats.playerName = playerName;
		// Example: a general object holding only wins set to 3 gives general.wins 3 and every
		// other general counter 0.
		stats.general = UnpackGeneralStats(data["general"]);
		stats.combat = UnpackCombatStats(data["combat"]);
		stats.death = UnpackDeathStats(data["death"]);
		stats.head = UnpackHeadStats(data["head"]);

		return stats;
	}


	// PACK

	static JSONObject PackGeneralStats(GeneralStats stats)
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);

		// Keys are written in alphabetical order; reading looks each one up by name, so order
		// carries no meaning.
		data.AddField("alliups", stats.alliups);
		data.AddField("assists", stats.assists);
		// battleTime is written as a float and keeps its fraction on unpack.
		data.AddField("battleTime", stats.battleTime);
		// The key differs from the field: givenPoints is written as giftPoints, and
		// UnpackGeneralStats reads that key back.
		data.AddField("giftPoints", stats.givenPoints);
		data.AddField("lineSaves", stats.lineSaves);
		data.AddField("loses", stats.loses);
		data.AddField("matches", stats.matches);
		// perfects is written under the singular key perfect.
		data.AddField("perfect", stats.perfects);
		data.AddField("points", stats.points);
		data.AddField("score", stats.score);
		data.AddField("starPlayer", stats.starPlayer);
		data.AddField("wins", stats.wins);

		return data;
	}


	static JSONObject PackCombatStats(CombatStats stats)
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);

		// Each combat key is spelled like its field; changing a key string here without the same
		// change in UnpackCombatStats makes that counter read back as 0.
		data.AddField("agyoKills", stats.agyoKills);
		data.AddField("carrierKills", stats.carrierKills);
		data.AddField("dashAttacks", stats.dashAttacks);
		data.AddField("dashKills", stats.dashKills);
		data.AddField("deaths", stats.deaths);
		data.AddField("deflects", stats.deflects);
		data.AddField("doubleKills", stats.doubleKills);
		data.AddField("jumpAttacks", stats.jumpAttacks);
		data.AddField("jumpAttackKills", stats.jumpAttackKills);
		data.AddField("kills", stats.kills);
		data.AddField("masacres", stats.masacres);
		data.AddField("pies", stats.pies);
		data.AddField("pieFails", stats.pieFails);
		data.AddField("pieKills", stats.pieKills);
		data.AddField("slashAttacks", stats.slashAttacks);
		data.AddField("slashKills", stats.slashKills);
		data.AddField("stumblesCaused", stats.stumblesCaused);
		data.AddField("stumblesReceived", stats.stumblesReceived);
		data.AddField("suicides", stats.suicides);
		data.AddField("superPies", stats.superPies);
		data.AddField("swordClashes", stats.swordClashes);
		data.AddField("teamKills", stats.teamKills);
		data.AddField("tripleKills", stats.tripleKills);
		data.AddField("zeusKills", stats.zeusKills);

		return data;
	}


	static JSONObject PackDeathStats(DeathStats stats)
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);

		data.AddField("agyoExplosion", stats.agyoExplosion);
		data.AddField("badbCrow", stats.badbCrow);
		data.AddField("dash", stats.dash);
		data.AddField("explosion", stats.explosion);
		data.AddField("eyeBall", stats.eyeBall);
		data.AddField("jumpAttack", stats.jumpAttack);
		data.AddField("lava", stats.lava);
		data.AddField("leg", stats.leg);
		data.AddField("magicBarrier", stats.magicBarrier);
		// maxSurvivalTime is the one float in this section.
		data.AddField("maxSurvivalTime", stats.maxSurvivalTime);
		data.AddField("outOfBounds", stats.outOfBounds);
		data.AddField("sand", stats.sand);
		// slash is written as sword.
		data.AddField("sword", stats.slash);
		data.AddField("superPie", stats.superPie);
		// trap is written as traps.
		data.AddField("traps", stats.trap);
		data.AddField("water", stats.water);
		data.AddField("zeusLightning", stats.zeusLightning);

		return data;
	}


	static JSONObject PackHeadStats(HeadStats stats)
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);

		data.AddField("airInterceptions", stats.airInterceptions);
		data.AddField("airReceptions", stats.airReceptions);
		data.AddField("autopass", stats.autopass);
		data.AddField("grabbed", stats.grabbed);
		data.AddField("groundInterceptions", stats.groundInterceptions);
		data.AddField("groundReceptions", stats.groundReceptions);
		data.AddField("lost", stats.lost);
		data.AddField("onTheFly", stats.onTheFly);
		// outOfBounds also appears in death stats; the keys live in separate sub-objects, so they
		// don't clash.
		data.AddField("outOfBounds", stats.outOfBounds);
		data.AddField("rightPasses", stats.rightPasses);
		data.AddField("skadiFreezesCaused", stats.skadiFreezesCaused);
		data.AddField("skadiFreezesReceived", stats.skadiFreezesReceived);
		data.AddField("stolen", stats.stolen);
		data.AddField("thrown", stats.thrown);
		data.AddField("wrongPasses", stats.wrongPasses);

		return data;
	}


	// UNPACK

	static GeneralStats UnpackGeneralStats(JSONObject data)
	{
		// The object is filled field by field, so any field not read here keeps its default.
		GeneralStats stats = new GeneralStats();

		// Pattern for every field: a missing key gives 0; otherwise the JSON number n is cast to
		// int, dropping any fraction, so a stored 12.7 reads back as 12 and -3.9 as -3.
		stats.alliups = (data.HasField("alliups") == false) ? 0 : (int)data["alliups"].n;
		stats.assists = (data.HasField("assists") == false) ? 0 : (int)data["assists"].n;
		// Float fields are cast to float instead, so fractional seconds survive the round trip.
		stats.battleTime = (data.HasField("battleTime") == false) ? 0.0f : (float)data["battleTime"].n;
		// Read under giftPoints to match PackGeneralStats.
		stats.givenPoints = (data.HasField("giftPoints") == false) ? 0 : (int)data["giftPoints"].n;
		stats.lineSaves = (data.HasField("lineSaves") == false) ? 0 : (int)data["lineSaves"].n;
		stats.loses = (data.HasField("loses") == false) ? 0 : (int)data["loses"].n;
		stats.matches = (data.HasField("matches") == false) ? 0 : (int)data["matches"].n;
		// Read under perfect to match PackGeneralStats.
		stats.perfects = (data.HasField("perfect") == false) ? 0 : (int)data["perfect"].n;
		stats.points = (data.HasField("points") == false) ? 0 : (int)data["points"].n;
		stats.score = (data.HasField("score") == false) ? 0 : (int)data["score"].n;
		stats.starPlayer = (data.HasField("starPlayer") == false) ? 0 : (int)data["starPlayer"].n;
		stats.wins = (data.HasField("wins") == false) ? 0 : (int)data["wins"].n;

		// Runs after every raw counter is set, since derived values are computed from them rather
		// than read from JSON.
		stats.ComputeDerivedStats();

		return stats;
	}


	static CombatStats UnpackCombatStats(JSONObject data)
	{
		CombatStats stats = new CombatStats();

		// Keys match PackCombatStats one-to-one; any absent key reads as 0, so an empty object
		// yields all zeros.
		stats.agyoKills = (data.HasField("agyoKills") == false) ? 0 : (int)data["agyoKills"].n;
		stats.carrierKills = (data.HasField("carrierKills") == false) ? 0 : (int)data["carrierKills"].n;		
		stats.dashAttacks = (data.HasField("dashAttacks") == false) ? 0 : (int)data["dashAttacks"].n;
		stats.dashKills = (data.HasField("dashKills") == false) ? 0 : (int)data["dashKills"].n;
		stats.deaths = (data.HasField("deaths") == false) ? 0 : (int)data["deaths"].n;
		stats.deflects = (data.HasField("deflects") == false) ? 0 : (int)data["deflects"].n;
		stats.doubleKills = (data.HasField("doubleKills") == false) ? 0 : (int)data["doubleKills"].n;
		stats.jumpAttacks = (data.HasField("jumpAttacks") == false) ? 0 : (int)data["jumpAttacks"].n;
		stats.jumpAttackKills = (data.HasField("jumpAttackKills") == false) ? 0 : (int)data["jumpAttackKills"].n;
		stats.kills = (data.HasField("kills") == false) ? 0 : (int)data["kills"].n;
		stats.masacres = (data.HasField("masacres") == false) ? 0 : (int)data["masacres"].n;
		stats.pies = (data.HasField("pies") == false) ? 0 : (int)data["pies"].n;
		stats.pieFails = (data.HasField("pieFails") == false) ? 0 : (int)data["pieFails"].n;
		stats.pieKills = (data.HasField("pieKills") == false) ? 0 : (int)data["pieKills"].n;
		stats.slashAttacks = (data.HasField("slashAttacks") == false) ? 0 : (int)data["slashAttacks"].n;
		stats.slashKills = (data.HasField("slashKills") == false) ? 0 : (int)data["slashKills"].n;
		stats.stumblesCaused = (data.HasField("stumblesCaused") == false) ? 0 : (int)data["stumblesCaused"].n;
		stats.stumblesReceived = (data.HasField("stumblesReceived") == false) ? 0 : (int)data["stumblesReceived"].n;
		stats.suicides = (data.HasField("suicides") == false) ? 0 : (int)data["suicides"].n;
		stats.superPies = (data.HasField("superPies") == false) ? 0 : (int)data["superPies"].n;
		stats.swordClashes = (data.HasField("swordClashes") == false) ? 0 : (int)data["swordClashes"].n;
		stats.teamKills = (data.HasField("teamKills") == false) ? 0 : (int)data["teamKills"].n;
		stats.tripleKills = (data.HasField("tripleKills") == false) ? 0 : (int)data["tripleKills"].n;
		stats.zeusKills = (data.HasField("zeusKills") == false) ? 0 : (int)data["zeusKills"].n;

		// Called after all counters are assigned, so derived values reflect the loaded numbers.
		stats.ComputeDerivedStats();

		return stats;
	}


	static DeathStats UnpackDeathStats(JSONObject data)
	{
		DeathStats stats = new DeathStats();

		stats.agyoExplosion = (data.HasField("agyoExplosion") == false) ? 0 : (int)data["agyoExplosion"].n;
		stats.badbCrow = (data.HasField("badbCrow") == false) ? 0 : (int)data["badbCrow"].n;
		stats.dash = (data.HasField("dash") == false) ? 0 : (int)data["dash"].n;
		stats.explosion = (data.HasField("explosion") == false) ? 0 : (int)data["explosion"].n;
		stats.eyeBall = (data.HasField("eyeBall") == false) ? 0 : (int)data["eyeBall"].n;
		stats.jumpAttack = (data.HasField("jumpAttack") == false) ? 0 : (int)data["jumpAttack"].n;
		stats.lava = (data.HasField("lava") == false) ? 0 : (int)data["lava"].n;
		stats.leg = (data.HasField("leg") == false) ? 0 : (int)data["leg"].n;
		stats.magicBarrier = (data.HasField("magicBarrier") == false) ? 0 : (int)data["magicBarrier"].n;
		// Float read, matching the float written by PackDeathStats.
		stats.maxSurvivalTime = (data.HasField("maxSurvivalTime") == false) ? 0.0f : (float)data["maxSurvivalTime"].n;
		stats.outOfBounds = (data.HasField("outOfBounds") == false) ? 0 : (int)data["outOfBounds"].n;
		stats.sand = (data.HasField("sand") == false) ? 0 : (int)data["sand"].n;
		// Reads sword into slash, the reverse of the pack mapping.
		stats.slash = (data.HasField("sword") == false) ? 0 : (int)data["sword"].n;
		stats.superPie = (data.HasField("superPie") == false) ? 0 : (int)data["superPie"].n;
		// Reads traps into trap.
		stats.trap = (data.HasField("traps") == false) ? 0 : (int)data["traps"].n;
		stats.water = (data.HasField("water") == false) ? 0 : (int)data["water"].n;
		stats.zeusLightning = (data.HasField("zeusLightning") == false) ? 0 : (int)data["zeusLightning"].n;

		// Same order as the other unpackers: derived stats last.
		stats.ComputeDerivedStats();

		return stats;
	}


	static HeadStats UnpackHeadStats(JSONObject data)
	{
		HeadStats stats = new HeadStats();

		// Head keys all equal their field names, including outOfBounds, which differs from the
		// death section's key of the same name only by its parent object.
		stats.airInterceptions = (data.HasField("airInterceptions") == false) ? 0 : (int)data["airInterceptions"].n;
		stats.airReceptions = (data.HasField("airReceptions") == false) ? 0 : (int)data["airReceptions"].n;
		stats.autopass = (data.HasField("autopass") == false) ? 0 : (int)data["autopass"].n;
		stats.grabbed = (data.HasField("grabbed") == false) ? 0 : (int)data["grabbed"].n;
		stats.groundInterceptions = (data.HasField("groundInterceptions") == false) ? 0 : (int)data["groundInterceptions"].n;
		stats.groundReceptions = (data.HasField("groundReceptions") == false) ? 0 : (int)data["groundReceptions"].n;
		stats.lost = (data.HasField("lost") == false) ? 0 : (int)data["lost"].n;
		stats.onTheFly = (data.HasField("onTheFly") == false) ? 0 : (int)data["onTheFly"].n;
		stats.outOfBounds = (data.HasField("outOfBounds") == false) ? 0 : (int)data["outOfBounds"].n;
		stats.rightPasses = (data.HasField("rightPasses") == false) ? 0 : (int)data["rightPasses"].n;
		stats.skadiFreezesCaused = (data.HasField("skadiFreezesCaused") == false) ? 0 : (int)data["skadiFreezesCaused"].n;
		stats.skadiFreezesReceived = (data.HasField("skadiFreezesReceived") == false) ? 0 : (int)data["skadiFreezesReceived"].n;
		stats.stolen = (data.HasField("stolen") == false) ? 0 : (int)data["stolen"].n;
		stats.thrown = (data.HasField("thrown") == false) ? 0 : (int)data["thrown"].n;
		stats.wrongPasses = (data.HasField("wrongPasses") == false) ? 0 : (int)data["wrongPasses"].n;

		// Recomputed last, after every counter is read.
		stats.ComputeDerivedStats();

		return stats;
	}
}
