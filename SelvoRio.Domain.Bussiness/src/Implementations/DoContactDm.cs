/*
 * Looks up store contacts and their province, district and ward records, and serves them as paged
 * lists. Filter narrows visible contacts by area ids or a search text. GetNearBy narrows visible
 * equipment contacts and can sort them by distance from a geocoded address. Both methods load
 * every matching row, enrich it from the area repositories, and only then let PagedList cut out
 * the requested page. The three area repositories are read-only lookups here.
 */
using SelvoRio.Common.Models;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;
using System.Collections.Generic;
using SelvoRio.Repository;
using System.Linq;
using System;
using System.Globalization;
using System.Data;
using Newtonsoft.Json.Linq;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Domain.Helper;
using Newtonsoft.Json;
using SelvoRio.Common.Helpers;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoContactDm : BaseDomain<DoContact>, IDoContactDm
    {
        private readonly IRepository<CoreEnumValue> _enumValueRep;

        private readonly IRepository<DoProvince> _doProvinceRep;
        private readonly IRepository<DoWard> _doWardRep;
        private readonly IRepository<DoDistrict> _doDistrictRep;

        public DoContactDm(IRepository<DoContact> rep,
            IRepository<CoreEnumValue> enumValueRep,
            IRepository<DoProvince> doProvinceRep,
            IRepository<DoWard> doWardRep,
            IRepository<DoDistrict> doDistrictRep)
            : base(rep)
        {
            _enumValueRep = enumValueRep;
            _doProvinceRep = doProvinceRep;
            _doWardRep = doWardRep;
            _doDistrictRep = doDistrictRep;
        }

        /// <summary>
        /// Untracked read of every province, sorted alphabetically by name.
        /// </summary>
        public IList<DoProvince> GetProvinces()
        {
            return _doProvinceRep.TableNoTracking.OrderBy(o => o.Name).ToList();
        }

        /// <summary>
        /// Districts of one province, alphabetical; an unknown id yields an empty list.
        /// </summary>
        public IList<DoDistrict> GetDistricts(Guid provinceId)
        {
            return _doDistrictRep.Where(p => p.ProvinceId == provinceId).OrderBy(o => o.Name).ToList();
        }

        /// <summary>
        /// Wards of one district, alphabetical; an unknown id yields an empty list.
        /// </summary>
        public IList<DoWard> GetWards(Guid districtId)
        {
            return _doWardRep.Where(p => p.DistrictId == districtId).OrderBy(o => o.Name).ToList();
        }

        /// <summary>
        /// Each area filter applies only when its id is not Guid.Empty, so an all-empty model
        /// returns every visible contact, newest first.
        /// </summary>
        public PagedList<DoContact> Filter(ContactFilter model)
        {
            var query = _rep.Table.Where(p=>p.IsVisible);

            if (model.ProvinceId != Guid.Empty)
            {
                query = query.Where(p => p.ProvinceId == model.ProvinceId);
            }

            if (model.DistrictId != Guid.Empty)
            {
                query = query.Where(p => p.DistrictId == model.DistrictId);
            }

            if (model.WardId != Guid.Empty)
            {
                query = query.Where(p => p.WardId == model.WardId);
            }

            if (!string.IsNullOrEmpty(model.SearchText))
            {
                // The search text is matched against area names first. For example, "Ha" picks up
                // the id of a province named "Ha Noi", so every contact in that province matches
                // even if its own address lacks the text.
                var provinceIds = _doProvinceRep.Where(p => p.Name.Contains(model.SearchText, StringComparison.OrdinalIgnoreCase))
                    .Select(s => s.Id).ToArray();

                var districtIds = _doDistrictRep.Where(p => p.Name.Contains(model.SearchText, StringComparison.OrdinalIgnoreCase))
                    .Select(s => s.Id).ToArray();

                var wardIds = _doWardRep.Where(p => p.Name.Contains(model.SearchText, StringComparison.OrdinalIgnoreCase))
                    .Select(s => s.Id).ToArray();

                // Contacts with a null area id are compared as Guid.Empty. A contact matches if
                // any of its area ids is in the found lists or its Address contains the text.
                query = query.Where(p => provinceIds.Contains(p.ProvinceId ?? Guid.Empty)
                                         || districtIds.Contains(p.DistrictId ?? Guid.Empty)
                                         || wardIds.Contains(p.WardId ?? Guid.Empty)
                                         || p.Address.Contains(model.SearchText)
                );
            }

            query = query.OrderByDescending(o => o.CreatedDate);

            // The whole filtered result is loaded here, and province names are attached before
            // paging.
            var contacts = query.ToList();
            var pIds = contacts.Select(s => s.ProvinceId).ToArray();
            var dIds = contacts.Select(s => s.DistrictId).ToArray();
            var wIds = contacts.Select(s => s.WardId).ToArray();

            var provinces = _doProvinceRep.Where(p => pIds.Contains(p.Id)).ToList();
            var districts = _doDistrictRep.Where(p => dIds.Contains(p.Id)).ToList();
            var wards = _doWardRep.Where(p => wIds.Contains(p.Id)).ToList();

            foreach (var item in contacts)
            {
                // SingleOrDefault gives null when the contact's province is not in the loaded
                // list, so ProviceName stays null. It throws if two provinces share an id.
                var province = provinces.SingleOrDefault(s => s.Id == item.ProvinceId);

                item.ProviceName = province?.Name;
            }

            return new PagedList<DoContact>(contacts.AsQueryable(), model.PageIndex, model.PageSize);
        }

        public DoContact GetHeadOffice()
        {
            return _rep.FirstOrDefault(f => f.IsHeadOffice);
        }

        /// <summary>
        /// Only contacts that are both visible and flagged IsEquipment are candidates. Of the three
        /// area ids, only ProvinceId filters rows. District and ward ids only supply names for the
        /// geocoding address.
        /// </summary>
        public PagedList<DoContact> GetNearBy(ContactFilter model)
        {
            var query = _rep.Table.Where(p => p.IsVisible && p.IsEquipment);

            var provinceName = string.Empty;
            var districtName = string.Empty;
            var wardName = string.Empty;

            if (model.ProvinceId != Guid.Empty)
            {
                query = query.Where(p => p.ProvinceId == model.ProvinceId);
                provinceName = _doProvinceRep.SingleOrDefault(s => s.Id == model.ProvinceId)?.Name;
            }

            if (model.DistrictId != Guid.Empty)
            {
                districtName = _doDistrictRep.SingleOrDefault(s => s.Id == model.DistrictId)?.Name;
            }

            if (model.WardId != Guid.Empty)
            {
                wardName = _doWardRep.SingleOrDefault(s => s.Id == model.WardId)?.Name;
            }

            // Without an Address in the model, the list keeps the query's order and no Distance is
            // set.
            var contacts = query.ToList();

            if (!string.IsNullOrEmpty(model.Address))
            {
                // Empty parts are dropped. With province "P", no district, ward "W" and address
                // "12 X", the text sent for geocoding is "P, W, 12 X".
                var address = string.Join(", ", (new[] {provinceName, districtName, wardName, model.Address}).Where(str => !string.IsNullOrEmpty(str)).ToArray());

                var destCoordinate = GeoLocationHelper.GetCoordinates(address);
                foreach (var item in contacts)
                {
                    try
                    {
                        // Lat and Long are stored as strings and parsed with the invariant
                        // culture, so "10.5" reads as ten and a half whatever the server locale.
                        var fromCoordinate = new Coordinate(Double.Parse(item.Lat, CultureInfo.InvariantCulture), Double.Parse(item.Long, CultureInfo.InvariantCulture));
                        item.Distance = GeoLocationHelper.DistanceFromLatLongInKm(destCoordinate, fromCoordinate);
                    }
                    catch (Exception)
                    {
                        // A store whose coordinates do not read as numbers comes last.
                        item.Distance = double.MaxValue;
                    }
                }

                // The nearest contact comes first.
                contacts = contacts.OrderBy(o => o.Distance).ToList();
            }

            var pIds = contacts.Select(s => s.ProvinceId).ToArray();
            var dIds = contacts.Select(s => s.DistrictId).ToArray();
            var wIds = contacts.Select(s => s.WardId).ToArray();

            var provinces = _doProvinceRep.Where(p => pIds.Contains(p.Id)).ToList();
            var districts = _doDistrictRep.Where(p => dIds.Contains(p.Id)).ToList();
            var wards = _doWardRep.Where(p => wIds.Contains(p.Id)).ToList();

            foreach (var item in contacts)
            {
                var province = provinces.SingleOrDefault(s => s.Id == item.ProvinceId);
                var district = districts.SingleOrDefault(s => s.Id == item.DistrictId);
                var ward = wards.SingleOrDefault(s => s.Id == item.WardId);
                // Each Address is rewritten as "Type Name" area parts followed by the stored
                // address. A missing area yields " ", which IsNullOrWhiteSpace drops. For example,
                // province "T A", no district, ward "X B" and address "1 Road" give "T A, X B, 1
                // Road".
                item.Address = string.Join(", ", new[] { $"{province?.Type} {province?.Name}", $"{district?.Type} {district?.Name}", $"{ward?.Type} {ward?.Name}", item.Address }.Where(str => !string.IsNullOrWhiteSpace(str)));
            }

            // Paging happens in memory, after any distance sort, so page 1 holds the nearest
            // contacts.
            return new PagedList<DoContact>(contacts.AsQueryable(), model.PageIndex, model.PageSize);
        }
    }
}
