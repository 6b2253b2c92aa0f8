/*
 * Stand-in for the analytics service's plugin: a timing hit, filled by chained setters.
 */
public class TimingHitBuilder {

	string timingName;
	long timingInterval;

	public TimingHitBuilder SetTimingName (string name) {
		timingName = name;
		return this;
	}

	public TimingHitBuilder SetTimingInterval (long interval) {
		timingInterval = interval;
		return this;
	}

	public string GetTimingName () {
		return timingName;
	}

	public long GetTimingInterval () {
		return timingInterval;
	}
}
