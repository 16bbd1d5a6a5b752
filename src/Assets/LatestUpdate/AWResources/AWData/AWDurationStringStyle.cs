// AWConstants duration strings: Verbose "1 day, 2 hours...", Abbreviated "1d 2h 3m 4s", any other value the clock "00:00:00".
public enum AWDurationStringStyle {
	AWDurationStringStyleClock,
	AWDurationStringStyleVerbose,
	AWDurationStringStyleAbbreviated
}
