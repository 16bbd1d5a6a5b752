/*
 * Static helpers used across the game: rounded random integers and percent rolls, clamping and
 * snapping to multiples, Roman numerals, string interspersing, duration text in three styles,
 * grayscale Perlin noise textures and a latest-date search. No method keeps state between calls.
 * Randomness comes from UnityEngine.Random, so results follow its seed. Both texture builders
 * share layeredPerlinValue, which stacks three noise frequencies, and both raise each sample to
 * the contrast power before writing a grayscale pixel. The class derives from MonoBehaviour, but
 * all the work is done in static methods.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class AWConstants : MonoBehaviour {

	public AWConstants() {

	}

	/// <summary>
	/// Draws a float uniformly in [0, max] and rounds it, so 0 and max each cover only half a unit
	/// of the range and come up about half as often as the integers between them.
	/// </summary>
	public static int AWRand(double max){
		return Mathf.RoundToInt(UnityEngine.Random.Range (0.0f, (float)max));
	}

	public static int AWRandBetween(double min, double max){
		return Mathf.RoundToInt (UnityEngine.Random.Range ((float)min, (float)max));
	}

	/// <summary>
	/// Rounds a uniform draw from num - radius to num + radius; for num 100 and radius 20 the
	/// result lies in 80..120.
	/// </summary>
	public static int AWRandRadius(double num, double radius){
		return Mathf.RoundToInt (UnityEngine.Random.Range ((float)num - (float)radius, (float)num + (float)radius));
	}

	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so the roll is 0..98; the result
	/// is true when the roll is below chance, never for chance 0 and always for 99 or more.
	/// </summary>
	public static bool AWRandPercent(double chance){
		return UnityEngine.Random.Range (0, 99) < chance;
	}

	/// <summary>
	/// Both bounds are inclusive.
	/// </summary>
	public static bool AWIsBetween(double min, double num, double max){
		return (num >= min) && (num <= max);
	}
	
	/// <summary>
	/// Clamps num into [min, max] through float arithmetic, so the double result carries float
	/// precision; min 0, num 12, max 10 gives 10.
	/// </summary>
	public static double AWMinMax(double min, double num, double max){
        return Mathf.Min((float)max, Mathf.Max((float)min, (float)num));
    }
    
	/// <summary>
	/// Snaps num to the nearest multiple of factor: 17 with factor 5 is 3.4 units, which rounds to
	/// 3, giving 15; the Ceil and Floor variants below give 20 and 15 for the same input.
	/// </summary>
	public static float AWRoundByFactor(float num, float factor){
		return Mathf.Round (num / factor) * factor;
	}
	
	public static float AWCeilByFactor(float num, float factor){
		return Mathf.Ceil (num / factor) * factor;
	}
	
	public static float AWFloorByFactor(float num, float factor){
		return Mathf.Floor (num / factor) * factor;
	}

	/// <summary>
	/// Builds the numeral greedily: each call peels off the largest value from the subtractive
	/// table (1000, 900, 500 ... 4, 1) and recurses on the rest, and 0 ends the recursion with an
	/// empty string. For 1994, M leaves 994, CM leaves 94, XC leaves 4 and IV leaves 0, giving
	/// MCMXCIV. Values below 0 or above 3999 throw ArgumentOutOfRangeException.
	/// </summary>
	public static string stringWithRomanNumeral(int number){
		if(number < 0 || number > 3999){
			throw new ArgumentOutOfRangeException ("insert value betwheen 1 and 3999");
		}
		if(number < 1){
			return string.Empty;
		}
        
		if(number >= 1000){
			return "M" + stringWithRomanNumeral(number - 1000);
		}
		if(number >= 900){
			return "CM" + stringWithRomanNumeral (number - 900);
		}		
        if(number >= 500) {
            return "D" + stringWithRomanNumeral(number - 500);
        }
		if(number >= 400){
			return "CD" + stringWithRomanNumeral(number - 400);
        }
		if(number >= 100) {
            return "C" + stringWithRomanNumeral(number - 100);
        }
		if(number >= 90) {
            return "XC" + stringWithRomanNumeral(number - 90);
        }
		if(number >= 50) {
            return "L" + stringWithRomanNumeral(number - 50);
        }
		if(number >= 40) {
            return "XL" + stringWithRomanNumeral(number - 40);
        }
		if(number >= 10) {
            return "X" + stringWithRomanNumeral(number - 10);
        }
		if(number >= 9) {
            return "IX" + stringWithRomanNumeral(number - 9);
        }
		if(number >= 5) {
            return "V" + stringWithRomanNumeral(number - 5);
        }
		if(number >= 4) {
            return "IV" + stringWithRomanNumeral(number - 4);
        }
		if(number >= 1) {
            return "I" + stringWithRomanNumeral(number - 1);
        }

		throw new ArgumentOutOfRangeException ("something bad happened");
    }
	
	/// <summary>
	/// Puts interspersedString between each pair of characters, never before the first or after the
	/// last: "abc" with "-" gives "a-b-c", and an empty inputString gives an empty string.
	/// </summary>
	public static string stringByInterspersingString(string inputString, string interspersedString){
		string interspersedText = string.Empty;
		for(var i = 0; i < inputString.Length; i++){
			if(i != 0){
				interspersedText += interspersedString;
			}
			interspersedText += inputString.Substring(i,1);
		}
		return interspersedText;
	}

	/// <summary>
	/// Splits seconds into days, hours, minutes and seconds by dividing out each unit in turn and
	/// subtracting it. A unit is printed only when the remaining seconds exceed its size or a
	/// larger unit was already printed, so once one unit appears every smaller unit follows, even
	/// if zero. For 90061: 1 day leaves 3661, 1 hour leaves 61, 1 minute leaves 1, giving "1 day, 1
	/// hour, 1 minute, 1 second", "1d 1h 1m 1s" or "01:01:01:01". Any style other than the two
	/// named ones uses the colon format.
	/// </summary>
	public static string stringWithDurationAndStyle(int seconds, AWDurationStringStyle style){
		if(style == AWDurationStringStyle.AWDurationStringStyleVerbose){ //"# days, # hours, # minutes, # seconds
			if(seconds <= 0){
				return "0 seconds";
			} else{
				string durationString = string.Empty;
				bool hasHadANoneZeroValue = false;
				//days
				if(seconds > 60*60*24 || hasHadANoneZeroValue){
					// seconds / (60 * 60 * 24) is integer division, so the count is already
					// truncated before the float cast, and Floor and RoundToInt leave it
					// unchanged.
					int days = Mathf.RoundToInt(Mathf.Floor((float)(seconds / (60 * 60 * 24))));
					durationString += days + " ";
					if(days == 1){
						durationString += "day, ";
					} else {
						durationString += "days, ";
					}
					seconds -= days * 60 * 60 * 24;
					hasHadANoneZeroValue = true;
				}
				//hours
				if(seconds > 60*60 || hasHadANoneZeroValue){
					int hours = Mathf.RoundToInt(Mathf.Floor((float)(seconds / (60 * 60))));
					durationString += hours + " ";
					if(hours == 1){
						durationString += "hour, ";
					} else {
						durationString += "hours, ";
					}
					seconds -= hours * 60 * 60;
					hasHadANoneZeroValue = true;
				}
				if(seconds > 60 || hasHadANoneZeroValue){
					int minutes = Mathf.RoundToInt(Mathf.Floor((float)(seconds / 60)));
					durationString += minutes + " ";
					if(minutes == 1){
						durationString += "minute, ";
					} else {
						durationString += "minutes, ";
					}
					seconds -= minutes * 60;
					hasHadANoneZeroValue = true;
				}
				if(seconds > 0 || hasHadANoneZeroValue){
					durationString += seconds + " ";
					if(seconds == 1){
						durationString += "second";
					} else {
						durationString += "seconds";
					}
				}
				return durationString.Replace("  "," ");
			}
		}
		else if(style == AWDurationStringStyle.AWDurationStringStyleAbbreviated){ //"#d #h #m #s
			if(seconds <= 0){
				return "0s";
			} else{
				string durationString = string.Empty;
				bool hasHadANoneZeroValue = false;
				//days
				if(seconds > 60*60*24 || hasHadANoneZeroValue){
					int days = Mathf.RoundToInt(Mathf.Floor((float)(seconds / (60 * 60 * 24))));
					durationString += days + "d ";
					seconds -= days * 60 * 60 * 24;
					hasHadANoneZeroValue = true;
				}
				//hours
				if(seconds > 60*60 || hasHadANoneZeroValue){
					int hours = Mathf.RoundToInt(Mathf.Floor((float)(seconds / (60 * 60))));
					durationString += hours + "h ";

					seconds -= hours * 60 * 60;
					hasHadANoneZeroValue = true;
				}
				if(seconds > 60 || hasHadANoneZeroValue){
					int minutes = Mathf.RoundToInt(Mathf.Floor((float)(seconds / (60))));
					durationString += minutes + "m ";

					seconds -= minutes * 60;
					hasHadANoneZeroValue = true;
				}
				if(seconds > 0 || hasHadANoneZeroValue){
					durationString += (seconds + "s");
				}
				return (durationString.Replace("  "," "));
			}
			
		}
		//00:00:00:00
		
		
		if(seconds <= 0){
			return "00";
		} else {		
			// Each printed unit is zero-padded to two digits by D2 and joined with colons; 125
			// seconds skips days and hours and gives "02:05".
			string durationString = string.Empty;
			bool hasHadANoneZeroValue = false;
			//days
			if(seconds > 60*60*24 || hasHadANoneZeroValue){
				int days = Mathf.RoundToInt(Mathf.Floor((float)(seconds / (60 * 60 * 24))));
				durationString = durationString + days.ToString("D2") + ":";
				seconds -= days * 60 * 60 * 24;
				hasHadANoneZeroValue = true;
			}
			
			if(seconds > 60*60 || hasHadANoneZeroValue){
				int hours = Mathf.RoundToInt(Mathf.Floor((float)(seconds / (60 * 60))));
				durationString = durationString +hours.ToString("D2") + ":";

				seconds -= hours * 60 * 60;
				hasHadANoneZeroValue = true;
			}
			
			if(seconds > 60 || hasHadANoneZeroValue){
				int minutes = Mathf.RoundToInt(Mathf.Floor((float)(seconds / (60))));
				durationString = durationString +minutes.ToString("D2") + ":";
				
				seconds -= minutes * 60;
				hasHadANoneZeroValue = true;
			}
			
			if(seconds > 0 || hasHadANoneZeroValue){
				durationString += seconds.ToString("D2");
			}
			
			return durationString;
		}
	}

	/// <summary>
	/// Fills a width by height grayscale texture row by row, with pixel (x, y) at index y * width +
	/// x. Random offsets up to 99999 pick a different region of the noise plane on each call. x and
	/// y are divided by the size, so the scale of 7 spans about seven noise cells across the
	/// texture at any resolution. With addDetailing false only the single base noise layer is
	/// sampled.
	/// </summary>
	public static Texture2D perlinMapOfSizeAndContrast(int width, int height, int contrast, bool addDetailing = true){
		Texture2D texture = new Texture2D(width, height);
		Color[] array = new Color[texture.width * texture.height];
		float xOffset = AWRand(99999.0f);
		float yOffset = AWRand(99999.0f);
		float scale = Mathf.RoundToInt(width / 100f);
		scale = 7.0f;
		
		for(float y = 0; y < texture.height; y++){
			for(float x = 0; x < texture.width; x++){
				
				float perlinValue = 0;
				if(addDetailing){
					perlinValue = layeredPerlinValue(x,y,width,height,xOffset, yOffset, scale);
				}
				else{
					float cx = (x / width) * scale + xOffset;
					float cy = (y / height) * scale + yOffset;
					perlinValue = Mathf.PerlinNoise(cx, cy);
				}
				// Raising the noise value to the contrast power pushes mid tones toward black:
				// with contrast 2 a sample of 0.5 becomes 0.25, while contrast 1 leaves it
				// unchanged.
				perlinValue = Mathf.Pow(perlinValue, contrast);
				
				array[Mathf.RoundToInt(((y * texture.width) + x))] = new Color(perlinValue, perlinValue, perlinValue);
			}
		}
		
		// SetPixels only stages the colors; Apply uploads them, and without it the texture would
		// render its previous contents.
		texture.SetPixels(array);
		texture.Apply();
		
		return texture;
	}

	/// <summary>
	/// Blends two independent noise fields so the left and right edges match and the texture tiles
	/// horizontally. The weight of the first field is 1 at the center column and falls linearly to
	/// 0 at both edges. The second field is sampled at x on the left half and at x - width on the
	/// right half, so column 0 and the point just past the last column read the same coordinate.
	/// For width 100, x = 75 weights the first field 0.5 and samples the second at -25.
	/// </summary>
	public static Texture2D wrappedPerlinMapOfSizeAndContrast(int width, int height, int contrast){
		Texture2D texture = new Texture2D(width, height);
		Color[] array = new Color[texture.width * texture.height];
        
		float xOffset = AWRand(99999.0f);
		float yOffset = AWRand(99999.0f);
		float xOffset2 = AWRand(99999.0f);
		float yOffset2 = AWRand(99999.0f);
		float scale = 7.0f;
			 
		for(float y = 0; y < texture.height; y++){
			for(float x = 0; x < texture.width; x++){
				
				float perlinValue = layeredPerlinValue(x,y,width,height,xOffset, yOffset, scale);
				
				float perlinValue2 = 0;
				if(x < texture.width / 2.0f){
					perlinValue2 = layeredPerlinValue(x, y, width, height, xOffset2, yOffset2, scale);
				} else {
					perlinValue2 = layeredPerlinValue(x - width, y, width, height, xOffset2, yOffset2, scale);
					
				}
			 
				float blendValue = 1.0f - (Mathf.Abs(x - (width / 2.0f)) / width) * 2.0f;
				float val = (perlinValue - perlinValue2) * blendValue + perlinValue2;
				
				val = Mathf.Pow(val, contrast);
				
				array[Mathf.RoundToInt(((y * texture.width) + x))] = new Color(val, val, val);
			}
		}
        
		texture.SetPixels(array);
		texture.Apply();
		
		return texture;
	}

	/// <summary>
	/// Multiplies a base noise sample by two finer layers at 5 and 25 times the frequency, which
	/// act as gain factors of 0.85 to 1.15 and 0.9 to 1.1. The result therefore ranges from about
	/// 0.77 to 1.27 times the base value and can exceed 1.
	/// </summary>
	public static float layeredPerlinValue(float x, float y, float width, float height, float xOffset, float yOffset, float scale){
		//5 and 25 are based on expirimentation
		float cx = (x / width) * scale + xOffset;
		float cy = (y / height) * scale + yOffset;
		float gradient = Mathf.PerlinNoise(cx, cy);
		
		float cx2 = ((x / width) * scale + xOffset) * 5;
		float cy2 = ((y / height) * scale + yOffset) * 5;
		float detail1 = Mathf.PerlinNoise(cx2, cy2);
		
		float cx3 = ((x / width) * scale + xOffset) * 25;
		float cy3 = ((y / height) * scale + yOffset) * 25;
		float detail2 = Mathf.PerlinNoise(cx3, cy3);
		
		float perlinValue = gradient * ((detail1 * .3f) + .85f) * ((detail2 * .2f) + .9f);
		
		return perlinValue;
	}

    /// <summary>
    /// Walks the list and replaces the current candidate whenever
    /// date.timeIntervalSinceDate(checkDate) is negative, then returns the survivor;
    /// Enumerable.First throws InvalidOperationException on an empty list.
    /// </summary>
    public static DateTime lastDateInList(List<DateTime> dateList) {
        DateTime date = dateList.First();
        foreach (DateTime checkDate in dateList) {
            if (date.timeIntervalSinceDate(checkDate) < 0) {
                date = checkDate;
            }
        }

        return date;
    }
}
