/*
 * Carries one forum topic's fields as nullable properties. Each is a plain get/set over a private
 * field that starts null, so a value never assigned reads as null rather than 0, empty or a
 * default date. TopicBO maps this type through SimpleMapper.
 */
using System;
using ZalveRia.Mapper;

namespace ZalveRia.Infrastructure
{
	/// <summary>
	/// 论坛帖系统
	/// </summary>
	public class TopicInfo
	{
		/// <summary>
		/// Its name matches the single name the TopicBO constructor passes to SimpleMapper.
		/// </summary>
		public int? ID
		{
			get { return this.id; }
			set { this.id = value; }
		}
		private int? id = null;

		/// <summary>
		/// 标题
		/// </summary>
		public string Title
		{
			get { return this.title; }
			set { this.title = value; }
		}
		private string title = null;

		/// <summary>
		/// 回复数
		/// </summary>
		public int? Posts
		{
			get { return this.posts; }
			set { this.posts = value; }
		}
		private int? posts = null;

		/// <summary>
		/// 第一个回复用户
		/// </summary>
		public string FirstPostUser
		{
			get { return this.firstPostUser; }
			set { this.firstPostUser = value; }
		}
		private string firstPostUser = null;

		/// <summary>
		/// 第一个回复用户ID
		/// </summary>
		public int? FirstPostUserID
		{
			get { return this.firstPostUserID; }
			set { this.firstPostUserID = value; }
		}
		/// <summary>
		/// The user name and the user ID are set independently, and nothing here keeps them in
		/// step.
		/// </summary>
		private int? firstPostUserID = null;

		/// <summary>
		/// 第一个回复时间
		/// </summary>
		public DateTime? FirstPostTime
		{
			get { return this.firstPostTime; }
			set { this.firstPostTime = value; }
		}
		private DateTime? firstPostTime = null;

		/// <summary>
		/// 最后回复用户
		/// </summary>
		public string LastPostUser
		{
			get { return this.lastPostUser; }
			set { this.lastPostUser = value; }
		}
		private string lastPostUser = null;

		/// <summary>
		/// 最后回复用户ID
		/// </summary>
		public int? LastPostUserID
		{
			get { return this.lastPostUserID; }
			set { this.lastPostUserID = value; }
		}
		private int? lastPostUserID = null;

		/// <summary>
		/// 最后回复时间
		/// </summary>
		public DateTime? LastPostTime
		{
			get { return this.lastPostTime; }
			set { this.lastPostTime = value; }
		}
		/// <summary>
		/// Nullable, so a topic with no recorded last reply keeps null here instead of
		/// DateTime.MinValue.
		/// </summary>
		private DateTime? lastPostTime = null;

		/// <summary>
		/// 浏览数
		/// </summary>
		public int? Views
		{
			get { return this.views; }
			set { this.views = value; }
		}
		private int? views = null;

	}
}
