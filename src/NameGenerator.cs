using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Random pronounceable lower-case words: an order-2 letter Markov chain trained on the words of
// Resources/<corpus>.txt ("names" for planets, "species" for organisms), one word a line.
public class NameGenerator {

	const int Order = 2;
	const int MinLength = 4;
	const int MaxLength = 10;
	const char Start = '^';
	const char End = '$';

	Dictionary<string, List<char>> transitions = new Dictionary<string, List<char>>();
	HashSet<string> corpusWords = new HashSet<string>();

	public NameGenerator(string corpus) {
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", corpus + ".txt");
		foreach (string line in File.ReadAllLines(path)) {
			string word = line.Trim().ToLowerInvariant();
			if (word.Length > 0) {
				corpusWords.Add(word);
				train(word);
			}
		}
		if (corpusWords.Count == 0) {
			throw new InvalidDataException("NameGenerator: no words in " + path);
		}
	}

	void train(string word) {
		string padded = new string(Start, Order) + word + End;
		for (int i = Order; i < padded.Length; i++) {
			string state = padded.Substring(i - Order, Order);
			List<char> next;
			if (!transitions.TryGetValue(state, out next)) {
				next = new List<char>();
				transitions[state] = next;
			}
			next.Add(padded[i]);
		}
	}

	public string name() {
		string result = string.Empty;
		for (int attempt = 0; attempt < 100; attempt++) {
			result = walk();
			if (result.Length >= MinLength && result.Length <= MaxLength && !corpusWords.Contains(result)) {
				return result;
			}
		}
		return result;
	}

	string walk() {
		string state = new string(Start, Order);
		string word = string.Empty;
		while (word.Length <= MaxLength) {
			List<char> next = transitions[state];
			char c = next[UnityEngine.Random.Range(0, next.Count)];
			if (c == End) {
				break;
			}
			word += c;
			state = state.Substring(1) + c;
		}
		return word;
	}
}
