/*
 * Report period body. "from" is required, and "to" is nullable, so the period can be left
 * open-ended.
 */
using System;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Finances
{
	public class GetReportData
	{
		public GetReportData(DateTime startDate, DateTime? endDate)
		{
			StartDate = startDate;
			EndDate = endDate;
		}

		[JsonProperty(PropertyName = "from")]
		public DateTime StartDate { get; set; }
		
		[JsonProperty(PropertyName = "to")]
		public DateTime? EndDate { get; set; }
	}
}
