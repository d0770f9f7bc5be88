/*
 * Carries one reply to a forum topic, using the same pattern as TopicInfo: nullable properties
 * over private fields that start null. TopicPostBO maps it through SimpleMapper, and TopicID ties
 * the reply to a topic's ID.
 */
using System;
using ZalveRia.Mapper;

namespace ZalveRia.Infrastructure
{
	/// <summary>
	/// 论坛帖回复
	/// </summary>
	public class TopicPostInfo
	{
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
		/// 内容
		/// </summary>
		public string Content
		{
			get { return this.content; }
			set { this.content = value; }
		}
		private string content = null;

		/// <summary>
		/// 第几楼
		/// </summary>
		public int? Floor
		{
			get { return this.floor; }
			set { this.floor = value; }
		}
		/// <summary>
		/// Nullable, so a reply whose floor number has not been set reads null, not 0.
		/// </summary>
		private int? floor = null;

		/// <summary>
		/// 发帖用户
		/// </summary>
		public string PostUser
		{
			get { return this.postUser; }
			set { this.postUser = value; }
		}
		private string postUser = null;

		/// <summary>
		/// 发帖用户ID
		/// </summary>
		public int? PostUserID
		{
			get { return this.postUserID; }
			set { this.postUserID = value; }
		}
		private int? postUserID = null;

		/// <summary>
		/// 发帖时间
		/// </summary>
		public DateTime? PostTime
		{
			get { return this.postTime; }
			set { this.postTime = value; }
		}
		private DateTime? postTime = null;

		/// <summary>
		/// 帖ID
		/// </summary>
		public int? TopicID
		{
			get { return this.topicID; }
			set { this.topicID = value; }
		}
		/// <summary>
		/// Holds only the topic's ID value, and nothing in this class checks that such a topic
		/// exists.
		/// </summary>
		private int? topicID = null;

	}
}
