// Stand-in for UnityEngine.ParticleSystem: no particles are simulated; it keeps its settings and whether it plays.
// A system plays from when it is made (play on awake) and stays alive while looping or until duration + lifetime pass.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool looping = true, playing = true, paused;
		[System.NonSerialized] float playStart;
		float dur = 5f, life = 5f, size = 1f, speed = 1f;
		Color color = Color.white;

		public ParticleSystem() { playStart = Time.time; }

		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public bool loop { get => ps.looping; set => ps.looping = value; }
			public float duration { get => ps.dur; set => ps.dur = value; }
			public float startLifetime { get => ps.life; set => ps.life = value; }
			public float startSize { get => ps.size; set => ps.size = value; }
			public Color startColor { get => ps.color; set => ps.color = value; }
			public float simulationSpeed { get => ps.speed; set => ps.speed = value; }
		}

		public MainModule main => new MainModule(this);
		public float startSize { get => size; set => size = value; }
		public bool isPlaying => playing && !paused && IsAlive(false);
		public bool isStopped => !IsAlive(false);
		public bool IsAlive(bool withChildren = true)
		{
			if (!playing) return false;
			return looping || paused || (Time.time - playStart) * speed < dur + life;
		}
		public void Play(bool withChildren = true) { if (!paused) playStart = Time.time; playing = true; paused = false; }
		public void Pause(bool withChildren = true) { paused = true; }
		public void Stop(bool withChildren = true) { playing = false; paused = false; }
		public void Clear(bool withChildren = true) { }
	}
}
