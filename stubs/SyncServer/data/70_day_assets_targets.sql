-- Sample data made up for this project.
-- 70: a few rows for jobs 20-22: messages whose context links to an asset, to an asset request
-- and to a derogation (kept on the web server, which is not part of this stand-in: the app
-- answers as when the server can't be reached; its address points at a closed local port), and a
-- customer that reached the snacks target (ProductID 0 = achieved).
INSERT INTO [_hhcParameters] ([Property], [Value], [Type]) VALUES
    ('urlTaltedexWeb', 'http://127.0.0.1:9/', 'string');
INSERT INTO [_Messages] ([ID], [UserID], [ToUserID], [Date], [Subject], [Content], [Context], [HighPriority], [ReadStatus], [Deleted]) VALUES
    (5, 4, 1, datetime('now', 'localtime', 'start of day', '-2 days', '+9 hours'), 'Cooler check', 'Please check the cooler at Corner Market.', '{"fridgeId":1}', 0, 1, 0),
    (6, 4, 1, datetime('now', 'localtime', 'start of day', '-2 days', '+10 hours'), 'Discount request', 'Your discount request was answered.', '{"derogationId":57}', 0, 1, 0);
INSERT INTO [_TargetAchievedInfo] ([TargetID], [CustomerID], [ProductID], [AllAchieved]) VALUES
    (3, 103, 0, 1);
