/*
 * Checks that ServicesClient.CreateCDNVideoURL rewrites a link containing external to
 * ServicesConfiguration.CDNBaseUrl plus the rest of its path, and leaves any other link unchanged.
 */
using FenveTro.MVVM.Services;
using Xunit;

namespace FenveTro.Tests
{
    public class ServicesClientTests
    {
        /// <summary>
        /// The row with one query parameter expects it to be percent-encoded into the CDN path. The
        /// row with two parameters expects the query to be dropped.
        /// </summary>
        [Theory]
        [InlineData("https://player.vimeo.com/external/123456.hd.mp4", "123456.hd.mp4")]
        [InlineData("https://player.vimeo.com/external/123456.hd.mp4?s=ab", "123456.hd.mp4%3fs%3dab")]
        [InlineData("https://player.vimeo.com/external/987.m3u8?s=xyz&oauth=1", "987.m3u8")]
        public void CreateCDNVideoURL_maps_the_path_after_external_onto_the_CDN(string url, string cdnPath)
        {
            Assert.Equal(ServicesConfiguration.CDNBaseUrl + cdnPath, ServicesClient.CreateCDNVideoURL(url));
        }

        [Fact]
        public void CreateCDNVideoURL_keeps_a_link_without_external()
        {
            Assert.Equal("https://cdn.example/a.mp4", ServicesClient.CreateCDNVideoURL("https://cdn.example/a.mp4"));
        }
    }
}
