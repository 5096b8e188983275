/*
 * Runs TranslateBaidu against a local TranslateServer that the whole test process shares, reached
 * through the http_proxy environment variable. Each test's constructor makes sure the server is up
 * and puts the app id and key back, since some tests change them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace ELLEDEX.Tests
{
    public class TranslateBaiduTests : EngineTest
    {
        // One server for the process: .NET reads http_proxy once, at the first request.
        static readonly Lazy<int> s_port = new Lazy<int>(() =>
        {
            // Start returns the port the local server listens on; the proxy variable points at it,
            // and no_proxy is emptied so no host skips the proxy.
            int port = new TranslateServer.TranslateServer("app-1", "secret-1").Start();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            Environment.SetEnvironmentVariable("no_proxy", "");
            return port;
        });

        public TranslateBaiduTests()
        {
            // Reading Value runs the one-time server setup before any request is sent.
            _ = s_port.Value;
            TranslateBaidu.AppId = "app-1";
            TranslateBaidu.SecretKey = "secret-1";
        }

        [Fact]
        public void TranslateReturnsTheServersTranslation()
        {
            Assert.Equal("[jp] 你好 world", TranslateBaidu.Translate("你好 world", "zh-CN", "ja"));
            Assert.Equal("[en] 你好", TranslateBaidu.Translate2En("你好"));
        }

        [Fact]
        public void AWrongSecretLogsTheErrorAndReturnsTheText()
        {
            TranslateBaidu.SecretKey = "wrong";
            Assert.Equal("hello", TranslateBaidu.Translate("hello", "en", "zh"));
            // With the wrong key the call falls back to the input text and logs an error carrying
            // the server's error code.
            Assert.Contains(Log, l => l.type == LogType.Error && l.text.Contains("54001"));
        }

        [Fact]
        public void EmptyTextAndMissingConfigComeBackUnchanged()
        {
            Assert.Equal("", TranslateBaidu.Translate("", "en", "zh"));
            Assert.Empty(Log);
            TranslateBaidu.AppId = "";
            Assert.False(TranslateBaidu.HasConfig);
            Assert.Equal("hello", TranslateBaidu.Translate("hello", "en", "zh"));
            Assert.Single(Log, l => l.type == LogType.Error);
        }

        [Fact]
        public void EncryptStringIsLowercaseHexMd5()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", TranslateBaidu.EncryptString("abc"));
        }
    }
}
