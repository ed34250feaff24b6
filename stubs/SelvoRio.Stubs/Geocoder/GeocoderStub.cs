/*
 * Stands in for the geocoder behind the website's GeoLocationHelper (SelvoRio.Domain.Bussiness, setting Geocoder:Url),
 * answering its search API as Nominatim does:
 *   GET /geocoder/search?q=<address>&format=json[&limit=n]
 *   -> [{"place_id": .., "lat": "10.77", "lon": "106.69", "display_name": ".."}], or [] when it
 *      knows no place of the address.
 * It resolves an address from the small place list below: the first place (most specific first)
 * whose name is in the address, compared without case or Vietnamese diacritics.
 */
using System.Globalization;
using System.Text;

namespace SelvoRio.Stubs.Geocoder
{
    public static class GeocoderStub
    {
        private record Place(string Name, double Lat, double Lon, string DisplayName);

        private static readonly Place[] Places =
        {
            new("Bến Thành", 10.7725, 106.6980, "Chợ Bến Thành, Phường Bến Thành, Quận 1, Thành phố Hồ Chí Minh, Việt Nam"),
            new("Tân Định", 10.7904, 106.6897, "Phường Tân Định, Quận 1, Thành phố Hồ Chí Minh, Việt Nam"),
            new("Tân Phong", 10.7295, 106.7075, "Phường Tân Phong, Quận 7, Thành phố Hồ Chí Minh, Việt Nam"),
            new("Thảo Điền", 10.8032, 106.7346, "Phường Thảo Điền, Thành phố Thủ Đức, Thành phố Hồ Chí Minh, Việt Nam"),
            new("Quận 1", 10.7756, 106.7019, "Quận 1, Thành phố Hồ Chí Minh, Việt Nam"),
            new("Quận 7", 10.7340, 106.7216, "Quận 7, Thành phố Hồ Chí Minh, Việt Nam"),
            new("Thủ Đức", 10.8494, 106.7537, "Thành phố Thủ Đức, Thành phố Hồ Chí Minh, Việt Nam"),
            new("Hồ Chí Minh", 10.7769, 106.7009, "Thành phố Hồ Chí Minh, Việt Nam"),
            new("Hàng Bạc", 21.0343, 105.8529, "Phường Hàng Bạc, Quận Hoàn Kiếm, Hà Nội, Việt Nam"),
            new("Dịch Vọng", 21.0365, 105.7925, "Phường Dịch Vọng, Quận Cầu Giấy, Hà Nội, Việt Nam"),
            new("Hoàn Kiếm", 21.0285, 105.8542, "Quận Hoàn Kiếm, Hà Nội, Việt Nam"),
            new("Cầu Giấy", 21.0362, 105.7906, "Quận Cầu Giấy, Hà Nội, Việt Nam"),
            new("Hà Nội", 21.0278, 105.8342, "Hà Nội, Việt Nam"),
            new("Hải Châu", 16.0678, 108.2208, "Quận Hải Châu, Thành phố Đà Nẵng, Việt Nam"),
            new("Đà Nẵng", 16.0544, 108.2022, "Thành phố Đà Nẵng, Việt Nam"),
            new("Ninh Kiều", 10.0341, 105.7876, "Quận Ninh Kiều, Thành phố Cần Thơ, Việt Nam"),
            new("Cần Thơ", 10.0452, 105.7469, "Thành phố Cần Thơ, Việt Nam")
        };

        // Lower case, without diacritics (đ as d), spaces collapsed.
        private static string Fold(string text)
        {
            var decomposed = (text ?? string.Empty).ToLowerInvariant().Replace('đ', 'd').Normalize(NormalizationForm.FormD);
            var kept = decomposed.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return string.Join(' ', new string(kept.ToArray()).Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }

        public static void MapGeocoderStub(this IEndpointRouteBuilder app)
        {
            app.MapGet("/geocoder/search", (string q) =>
            {
                var address = Fold(q);
                var index = Array.FindIndex(Places, p => address.Contains(Fold(p.Name)));
                if (index < 0)
                    return Results.Json(Array.Empty<object>());
                var place = Places[index];
                return Results.Json(new[]
                {
                    new
                    {
                        place_id = index + 1,
                        lat = place.Lat.ToString(CultureInfo.InvariantCulture),
                        lon = place.Lon.ToString(CultureInfo.InvariantCulture),
                        display_name = place.DisplayName
                    }
                });
            });
        }
    }
}
