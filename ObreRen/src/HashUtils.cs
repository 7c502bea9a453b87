/*
 * Provides static helpers that compute MD5 hex digests of files or byte arrays, capitalize text,
 * check an 11-character code, and launch the program registered under a registry shell-open
 * command with a quoted argument.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Linq;

public static class HashUtils
{
  public static string HashFile(string path) {
	// Any exception other than the two handled groups leaves this null, so callers can receive
	// null, a hex digest or a marker string.
	string result = null;
	try {
	  // FileShare.ReadWrite lets a file be hashed while another process has it open for writing.
	  using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] hash = md5.ComputeHash(stream);
		result = ToHex(hash);
	  }
	} catch (Exception ex) {
	  if (ex is FileNotFoundException || ex is DirectoryNotFoundException) {
		result = "FILE_NOT_FOUND";
	  }
	  else if (ex is UnauthorizedAccessException || ex is System.Security.SecurityException) {
		result = "ACCESS_DENIED";
	  }
	}
	return result;
  }
  public static string HashBytes(byte[] data) {
	MD5 md5 = new MD5CryptoServiceProvider();
	byte[] hash = md5.ComputeHash(data);
	return ToHex(hash);
  }
  private static string ToHex(byte[] bytes) {
	StringBuilder builder = new StringBuilder();
	for (int i = 0; i < bytes.Length; i++) {
	  // "x2" writes two lowercase hex digits per byte, so a 16-byte MD5 digest gives 32
	  // characters.
	  builder.Append(bytes[i].ToString("x2"));
	}
	return builder.ToString();
  }
  public static string Capitalize(string text) {
	// A string of zero or one character is only uppercased; longer ones become "hELLO" to "Hello".
	if (text.Length <= 1) {
	  return text.ToUpper();
	}
	text = text.ToLower();
	text = text[0].ToString().ToUpper() + text.Substring(1);
	return text;
  }
  public static void RunShellOpenCommand(string argument) {
	string quote = "\"";
	string original = argument;
	RegistryKey key;
	string command, fileName, arguments;
	char[] quoteChars = new char[1];
	quoteChars[0] = '"';
	// Quotes are trimmed from both ends and one pair is added, so the argument ends up quoted
	// exactly once.
	argument = quote + original.Trim(quoteChars) + "\"";
	key = Registry.ClassesRoot.OpenSubKey(@"sonicproject\shell\open\command");
	if (key != null && key.ValueCount > 0 && key.GetValue(string.Empty) != null) {
	  command = (string)key.GetValue(string.Empty);
	  if (command.Contains(@"""%1""")) {
		command = command.Replace(@"""%1""", argument);
	  }
	  else {
		command = command + " " + argument;
	  }
	  if (command[0] == '"') {
		// The closing quote's index in the substring after the first character, plus two, covers
		// both quotes, so fileName keeps its quotes.
		fileName = command.Substring(0, command.Substring(1).IndexOf('"') + 2).Trim();
		arguments = command.Substring(command.Substring(1).IndexOf('"') + 2).TrimStart(new char[0]);
	  }
	  else {
		fileName = command.Substring(0, command.IndexOf(" ")).Trim();
		arguments = command.Substring(command.IndexOf(" ")).Trim();
	  }
	  string executable = fileName;
	  char[] trimChars = new char[1];
	  trimChars[0] = '"';
	  // The process starts only if the path without quotes names an existing file.
	  if (new FileInfo(executable.Trim(trimChars)).Exists) {
		Process.Start(fileName, arguments);
	  }
	}
  }
  public static bool IsValidCode(string code) {
	if (code.Length != 11) {
	  return false;
	}
	// The pattern allows runs of letters and digits joined by single underscores, with none
	// leading, trailing or doubled.
	Regex pattern = new Regex(@"^[a-zA-Z0-9]+(?:_[a-zA-Z0-9]+)*$");
	return pattern.IsMatch(code);
  }
}
