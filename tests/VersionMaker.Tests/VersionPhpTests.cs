using System;
using System.IO;
using Xunit;

namespace VersionMaker.Tests
{
    // The tool reads Version.php from its own folder, which is the tests' base folder here, so these
    // tests share that file and stay in one class.
    public class VersionPhpTests
    {
        private static readonly string PhpPath = Path.Combine(AppContext.BaseDirectory, "Version.php");

        private static string Run()
        {
            StringWriter output = new StringWriter();
            // Empty input, so that a pause does not wait.
            Console.SetIn(new StringReader(""));
            Console.SetOut(output);
            new VersionMaker().CreateVersionPhp();
            return output.ToString();
        }

        [Fact]
        public void CreateVersionPhp_BumpsVersionLine()
        {
            File.WriteAllText(PhpPath, "<?php\n$version=\"1.09\";\n?>\n");
            Run();
            Assert.Equal("<?php\r\n$version=\"1.10\";\r\n?>\r\n", File.ReadAllText(PhpPath));
            // No byte order mark before the PHP open tag.
            Assert.Equal((byte)'<', File.ReadAllBytes(PhpPath)[0]);
        }

        [Theory]
        [InlineData("1.99", "2.00")]
        [InlineData("9.99", "10.00")]
        public void CreateVersionPhp_CarriesDigits(string oldVer, string newVer)
        {
            File.WriteAllText(PhpPath, "$version=\"" + oldVer + "\";\n");
            Run();
            Assert.Equal("$version=\"" + newVer + "\";\r\n", File.ReadAllText(PhpPath));
        }

        [Fact]
        public void CreateVersionPhp_MissingFile_PrintsNotFound()
        {
            File.Delete(PhpPath);
            string output = Run();
            Assert.Contains("文件 【 " + PhpPath + " 】 不存在！", output);
            Assert.False(File.Exists(PhpPath));
        }

        [Fact]
        public void CreateVersionPhp_NoVersionLine_LeavesFile()
        {
            File.WriteAllText(PhpPath, "<?php\n$ver=\"1.09\";\n");
            Run();
            Assert.Equal("<?php\n$ver=\"1.09\";\n", File.ReadAllText(PhpPath));
        }
    }
}
