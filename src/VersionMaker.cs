/*
 * Raises the version number kept in Version.php, which sits in the program's base directory, and
 * writes the file back. Main calls CreateVersionPhp, which reads every line into _contents, takes
 * the quoted value from the line holding $version=, increments it and rewrites that line. The
 * steps share state through fields (_curPath, _contents, _targetLine, _targetLineIndex, fs), so
 * reading must run before the increment and the write. Progress and errors go to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace VersionMaker
{
    class Program
    {
        static void Main(string[] args)
        {
            new VersionMaker().CreateVersionPhp();
        }
    }

    public class VersionMaker
    {
        private const string PHP_FILE_NAME = "Version.php";

        private const string TARGET_STRING = "$version=";

        private const string NEW_LINE = "\r\n";

        private string _curPath;

        private StringBuilder _sb;

        private IList<string> _contents;

        private String _targetLine;

        /// <summary>
        /// Index into _contents of the last line that contains TARGET_STRING.
        /// </summary>
        private int _targetLineIndex;

        private FileStream fs = null;

        public VersionMaker() { }

        public void CreateVersionPhp()
        {
            _curPath = AppDomain.CurrentDomain.BaseDirectory;
            readPhpFile();
            // A missing file leaves _contents null, and a file with no $version= line leaves
            // _targetLine null; either way nothing is written.
            if (_contents == null || _targetLine == null) return;
            string newVer=createNewVersionNum();
            writePhpFile(newVer);
        }

        private void readPhpFile()
        {
            Console.WriteLine("读取 【 Version.php 】 文件...");
            try
            {
                fs = new FileStream(Path.Combine(_curPath, PHP_FILE_NAME), FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fs, Encoding.UTF8);
                _contents = new List<string>();
                String line;
                int i = 0;
                while ((line = sr.ReadLine()) != null)
                {
                    // Every match overwrites the earlier one, so the last matching line is the one
                    // updated.
                    if (line.IndexOf(TARGET_STRING) > -1)
                    {
                        _targetLine = line;
                        _targetLineIndex = i;
                    }
                    _contents.Add(line);
                    i++;
                }
                sr.Close();
                fs.Close();
                Console.WriteLine("目标行：" + _targetLine);
                Console.WriteLine("目标行索引：" + _targetLineIndex);
                displayFileContent();
            }
            catch (FileNotFoundException){
                Console.WriteLine("文件 【 " + Path.Combine(_curPath, PHP_FILE_NAME) + " 】 不存在！");
                pauseInfo();
            }
            catch (Exception e) {
                Console.WriteLine("发生异常：" + e.StackTrace);
                _contents = null;
                pauseInfo();
            }
        }

        private String createNewVersionNum()
        {
            // Keeps the text between the first two double quotes, so a line such as
            // $version="1.29"; yields 1.29.
            _targetLine=Regex.Split(_targetLine,"\"")[1];
            String newVersion=increametalVer(_targetLine);
            Console.WriteLine(newVersion);
            return newVersion;
        }

        /// <summary>
        /// Treats the dotted version as one decimal number with a single digit per character, adds
        /// one with carry, and puts a dot before the last two digits. For example, "1.2.9" becomes
        /// digits 1,2,9; 9+1 carries to give 1,3,0, and the result is "1.30".
        /// </summary>
        private String increametalVer(String ver)
        {
            String newVer = "";
            IList<int> verList = new List<int>();
            int i=0;
            foreach (char c in ver)
            {
                if(c=='.')
                    continue;
                verList.Add(Convert.ToInt32(c.ToString()));
            }
            int carry = 0;
            for (i = verList.Count - 1; i >=0; i--)
            {
                if (i == verList.Count - 1)
                {
                    verList[i] = verList[i] + 1;
                    if (verList[i] < 10) {
                        break;
                    }
                    else {
                        carry = 1;
                        verList[i] = 0;
                    }
                }
                else {
                    verList[i] = verList[i] + carry;
                    // The leading digit is never reset, so it can reach 10; "9.99" gives 10,0,0
                    // and then "10.00".
                    if (i != 0)
                    {
                        if (verList[i] < 10)
                        {
                            break;
                        }
                        else {
                            carry = 1;
                            verList[i] = 0;
                        }
                    }
                }
            }
            for (i = 0; i < verList.Count; i++) {
                newVer += verList[i];
            }
            // Whatever dots the input had, the output has exactly one, two characters from the
            // end.
            newVer=newVer.Insert(newVer.Length-2,".");
            return newVer;
        }

        private void writePhpFile(String newVersion)
        {
            // The whole target line is rebuilt, so anything else on it, such as indentation, is
            // replaced.
            _targetLine = TARGET_STRING + "\"" + newVersion + "\";";
            _contents[_targetLineIndex] = _targetLine;
            displayFileContent(); 
            _sb = new StringBuilder();
            foreach (String s in _contents)
            {
                _sb.Append(s);
                // Every line, the last included, is ended with CRLF whatever line endings the file
                // had before.
                _sb.Append(NEW_LINE);
            }
            StreamWriter sw = null;
            try
            {
                // FileMode.Create truncates the existing file, and the UTF8Encoding(false) below
                // writes it without a byte-order mark.
                fs= new FileStream(Path.Combine(_curPath, PHP_FILE_NAME), FileMode.Create, FileAccess.Write);
                sw = new StreamWriter(fs, new UTF8Encoding(false));
                sw.Write(_sb.ToString());
                sw.Close();
                fs.Close();
                Console.WriteLine("文件保存完毕！");
            }
            catch (Exception e) {
                Console.WriteLine(e.StackTrace);
                pauseInfo();
            }
            finally {
                if(sw!=null)
                sw.Close();
                fs.Close();
            }
        }

        private void displayFileContent() {
            Console.WriteLine("\n");
            foreach (String s in _contents)
            {
                Console.WriteLine(s);
            }
        }

        private void pauseInfo() {
            Console.WriteLine("按任意键继续....");
            Console.Read();
        }

        /// <summary>
        /// Returns a random value from min up to but not including max, in steps of 10^-len1. For
        /// example, min 1, max 2 and len1 2 give Next(100, 200)/100, which is one of 1.00 to 1.99.
        /// </summary>
        public float GetRandNum(float min,float max,int len1) {
            float divNum = (float)Math.Pow(10, len1);
            Random random = new Random();
            return random.Next((int)(min * divNum),(int)(max*divNum))/divNum;
        } 
    }

}
